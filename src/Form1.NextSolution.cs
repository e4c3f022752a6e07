using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Canal
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// The basic deduction pass that starts every solving round. The cells that must be water
        /// are returned as {x, y, tag} and the cells that must be land are appended to routeData;
        /// both hold only undecided clue-free cells, each once. NextSolution0 applies the rules
        /// that read the whole board. Only when they find nothing is each undecided cell tried as
        /// water with IsHideBlockClosed1 and CanHide1 (670, 680: land), and when that finds nothing
        /// either, it is tried both ways, running NextSolution0 on the trial board until it stops:
        /// a value that ends in a contradiction is wrong (690 water, 691 land). A board that
        /// contradicts its clues gives only the {-1, -1} marker, or nothing while addSolve is set.
        /// isHide, orgHide and currentIndex are left as found; routePath and turnOver are scratch.
        /// </summary>
        private List<int[]> NextSolution()
        {
            List<int[]> unhideList = new List<int[]>();
            bool broken = false;
            List<int[]> hideList = NextSolution0(unhideList, ref broken);
            if (skipNext || quitProcess)
                return new List<int[]>();

            // Nothing found: each undecided cell is tried as water.
            if (!broken && hideList.Count == 0 && unhideList.Count == 0)
            {
                for (int y = 0; y < gridDimensionY; y++)
                {
                    for (int x = 0; x < gridDimensionX; x++)
                    {
                        if (skipNext || quitProcess)
                            return new List<int[]>();
                        if (isHide[x, y] != -1 || !currentData[x, y].Equals(string.Empty))
                            continue;
                        // Both helpers put the cell back to -1, the value it has here.
                        if (IsHideBlockClosed1(1, 0, x, y, x, y))
                            unhideList.Add(new int[] { x, y, 670 });
                        else if (!CanHide1(x, y))
                            unhideList.Add(new int[] { x, y, 680 });
                    }
                }
            }

            // Still nothing: each undecided cell is tried as land (0) and as water (1), and the
            // board is put back after each try.
            if (!broken && hideList.Count == 0 && unhideList.Count == 0)
            {
                int[,] isHide0 = new int[maxDim, maxDim];
                Array.Copy(isHide, isHide0, isHide.Length);
                for (int y = 0; y < gridDimensionY; y++)
                {
                    for (int x = 0; x < gridDimensionX; x++)
                    {
                        if (isHide[x, y] != -1 || !currentData[x, y].Equals(string.Empty))
                            continue;
                        bool[] fails = new bool[2];
                        for (int value = 0; value < 2; value++)
                        {
                            isHide[x, y] = value;
                            for (int round = 0; round <= hideSize && !fails[value]; round++)
                            {
                                List<int[]> land = new List<int[]>();
                                List<int[]> water = NextSolution0(land, ref fails[value]);
                                if (water.Count == 0 && land.Count == 0)
                                    break;
                                foreach (int[] cell in water)
                                    isHide[cell[0], cell[1]] = 1;
                                foreach (int[] cell in land)
                                    isHide[cell[0], cell[1]] = 0;
                            }
                            Array.Copy(isHide0, isHide, isHide0.Length);
                        }
                        if (skipNext || quitProcess)
                            return new List<int[]>();
                        if (fails[0] && fails[1])
                            broken = true;
                        else if (fails[0])
                            hideList.Add(new int[] { x, y, 690 });
                        else if (fails[1])
                            unhideList.Add(new int[] { x, y, 691 });
                    }
                }
            }

            if (broken)
            {
                hideList.Clear();
                if (!addSolve)
                    hideList.Add(new int[] { -1, -1 });
                return hideList;
            }
            for (int i = 0; i < unhideList.Count; i++)
            {
                if (!IsExist(routeData, unhideList[i][0], unhideList[i][1]))
                    routeData.Add(unhideList[i]);
            }
            return hideList;
        }

        /// <summary>
        /// The rules of NextSolution that read the whole board as found: returns the water cells
        /// and adds the land cells to unhideList. Tags are a constant per rule plus a direction 0
        /// left, 1 right, 2 up, 3 down where there is one: 600 beside a complete island, 620 out of
        /// every clue's reach (this takes in a cell beside two islands and one walled in by water),
        /// 630 the one way out of a water region smaller than hideSize, 640 the one way out of an
        /// unfinished island (land), 650 the area that holds one clue and just fits it (land), 660
        /// the last cell of a 2x2 water block (land). broken is set when the board contradicts its
        /// clues: an island too large, holding two clues or unable to grow; a clue's area too
        /// small; land no clue can reach; a 2x2 water block; a water region shut in at other than
        /// hideSize cells; more than hideSize water cells; water that can no longer join up; a
        /// cell found both ways.
        /// </summary>
        private List<int[]> NextSolution0(List<int[]> unhideList, ref bool broken)
        {
            List<int[]> hideList = new List<int[]>();
            // owner holds 1 + the index of the clue whose island a land cell belongs to, 0 for
            // none; reach marks the cells some clue can still take in.
            int[,] owner = new int[gridDimensionX, gridDimensionY];
            bool[,] reach = new bool[gridDimensionX, gridDimensionY];
            List<Point> numPoints = new List<Point>();
            List<Point> cells, exits;
            List<int> exitDirs = new List<int>();

            // Islands: the clue and the land cells joined to it.
            for (int y = 0; y < gridDimensionY; y++)
            {
                for (int x = 0; x < gridDimensionX; x++)
                {
                    if (currentData[x, y].Equals(string.Empty))
                        continue;
                    int value = int.Parse(currentData[x, y]);
                    numPoints.Add(new Point(x, y));
                    routePath.Clear();
                    routePath.Add(new Point(x, y));
                    turnOver = 0;
                    IslandSize(new Point(x, y));
                    cells = new List<Point>(routePath);
                    exits = new List<Point>();
                    exitDirs.Clear();
                    for (int i = 0; i < cells.Count; i++)
                    {
                        // A land cell reached from two clues joins their islands.
                        if (owner[cells[i].X, cells[i].Y] != 0)
                            broken = true;
                        owner[cells[i].X, cells[i].Y] = numPoints.Count;
                        reach[cells[i].X, cells[i].Y] = true;
                        AddExits(cells[i], exits, exitDirs);
                    }
                    if (cells.Count > value || (cells.Count < value && exits.Count == 0))
                    {
                        broken = true;
                    }
                    else if (cells.Count == value)
                    {
                        // A complete island: every undecided neighbour is water. routePath still
                        // holds the island.
                        foreach (int[] cell in CanalAroundIsland())
                        {
                            if (currentData[cell[0], cell[1]].Equals(string.Empty) && !IsExist(hideList, cell[0], cell[1]))
                                hideList.Add(new int[] { cell[0], cell[1], 600 + cell[2] - 101 });
                        }
                    }
                    else if (exits.Count == 1)
                    {
                        unhideList.Add(new int[] { exits[0].X, exits[0].Y, 640 + exitDirs[0] });
                    }
                }
            }

            // Water regions: each must grow to hideSize cells, with no 2x2 block.
            bool[,] seen = new bool[gridDimensionX, gridDimensionY];
            int waterCount = 0;
            for (int y = 0; y < gridDimensionY; y++)
            {
                for (int x = 0; x < gridDimensionX; x++)
                {
                    if (isHide[x, y] != 1 || seen[x, y])
                        continue;
                    routePath.Clear();
                    routePath.Add(new Point(x, y));
                    turnOver = 0;
                    GetRoutePath(new Point(x, y), true);
                    cells = new List<Point>(routePath);
                    exits = new List<Point>();
                    exitDirs.Clear();
                    waterCount += cells.Count;
                    for (int i = 0; i < cells.Count; i++)
                    {
                        int j = cells[i].X, k = cells[i].Y;
                        seen[j, k] = true;
                        if (j < gridDimensionX - 1 && k < gridDimensionY - 1 && isHide[j + 1, k] == 1 && isHide[j, k + 1] == 1 && isHide[j + 1, k + 1] == 1)
                            broken = true;
                        AddExits(cells[i], exits, exitDirs);
                    }
                    if (exits.Count == 0 && cells.Count != hideSize)
                    {
                        broken = true;
                    }
                    else if (exits.Count == 1 && cells.Count < hideSize && !IsExist(hideList, exits[0].X, exits[0].Y))
                    {
                        hideList.Add(new int[] { exits[0].X, exits[0].Y, 630 + exitDirs[0] });
                    }
                }
            }
            if (waterCount > hideSize)
                broken = true;
            // All the water must still join up through undecided cells, in an area of at least
            // hideSize cells.
            if (waterCount > 0)
            {
                int first = 0;
                while (isHide[first % gridDimensionX, first / gridDimensionX] != 1)
                    first++;
                cells = FloodCells(new Point(first % gridDimensionX, first / gridDimensionX), new bool[gridDimensionX, gridDimensionY],
                    (j, k) => isHide[j, k] == 1 || isHide[j, k] == -1 && currentData[j, k].Equals(string.Empty));
                int count = cells.Count(pt => isHide[pt.X, pt.Y] == 1);
                if (count < waterCount || cells.Count < hideSize)
                    broken = true;
            }

            // Each clue: the area it can still fill, and the cells it can reach within its
            // number. A path may not enter another island or a cell beside one. path holds 1 + the
            // index of the clue whose path last took the cell in.
            bool[,] inArea = new bool[gridDimensionX, gridDimensionY];
            int[,] path = new int[gridDimensionX, gridDimensionY];
            for (int n = 0; n < numPoints.Count; n++)
            {
                Point num = numPoints[n];
                int value = int.Parse(currentData[num.X, num.Y]);
                // A clue already inside an earlier clue's area shares it, so the area holds two
                // clues and tells nothing.
                if (!inArea[num.X, num.Y])
                {
                    // The area is the region of cells that are not water, as GetRoutePath(num,
                    // false) finds it, flooded here over inArea for speed.
                    cells = FloodCells(num, inArea, (j, k) => isHide[j, k] != 1);
                    int count = cells.Count(pt => !currentData[pt.X, pt.Y].Equals(string.Empty));
                    if (count == 1 && cells.Count < value)
                    {
                        broken = true;
                    }
                    else if (count == 1 && cells.Count == value)
                    {
                        for (int i = 0; i < cells.Count; i++)
                        {
                            if (isHide[cells[i].X, cells[i].Y] == -1 && currentData[cells[i].X, cells[i].Y].Equals(string.Empty) && !IsExist(unhideList, cells[i].X, cells[i].Y))
                                unhideList.Add(new int[] { cells[i].X, cells[i].Y, 650 });
                        }
                    }
                }

                int size = 0;
                List<Point> front = new List<Point>();
                for (int y = 0; y < gridDimensionY; y++)
                {
                    for (int x = 0; x < gridDimensionX; x++)
                    {
                        if (owner[x, y] == n + 1)
                        {
                            size++;
                            front.Add(new Point(x, y));
                        }
                    }
                }
                for (int step = size; step < value && front.Count > 0; step++)
                {
                    List<Point> next = new List<Point>();
                    for (int i = 0; i < front.Count; i++)
                    {
                        Point[] side = { new Point(front[i].X - 1, front[i].Y), new Point(front[i].X + 1, front[i].Y), new Point(front[i].X, front[i].Y - 1), new Point(front[i].X, front[i].Y + 1) };
                        foreach (Point pt in side)
                        {
                            if (pt.X < 0 || pt.Y < 0 || pt.X >= gridDimensionX || pt.Y >= gridDimensionY || path[pt.X, pt.Y] == n + 1 ||
                                isHide[pt.X, pt.Y] == 1 || !currentData[pt.X, pt.Y].Equals(string.Empty) || owner[pt.X, pt.Y] != 0)
                                continue;
                            bool besideOther = false;
                            if (pt.X > 0 && owner[pt.X - 1, pt.Y] != 0 && owner[pt.X - 1, pt.Y] != n + 1)
                                besideOther = true;
                            if (pt.X < gridDimensionX - 1 && owner[pt.X + 1, pt.Y] != 0 && owner[pt.X + 1, pt.Y] != n + 1)
                                besideOther = true;
                            if (pt.Y > 0 && owner[pt.X, pt.Y - 1] != 0 && owner[pt.X, pt.Y - 1] != n + 1)
                                besideOther = true;
                            if (pt.Y < gridDimensionY - 1 && owner[pt.X, pt.Y + 1] != 0 && owner[pt.X, pt.Y + 1] != n + 1)
                                besideOther = true;
                            if (besideOther)
                                continue;
                            path[pt.X, pt.Y] = n + 1;
                            next.Add(pt);
                            reach[pt.X, pt.Y] = true;
                        }
                    }
                    front = next;
                }
                if (skipNext || quitProcess)
                {
                    unhideList.Clear();
                    return new List<int[]>();
                }
            }

            // Out of reach: undecided cells become water; land that no clue can reach is a
            // contradiction. Three water cells of a 2x2 block make the fourth land.
            for (int y = 0; y < gridDimensionY; y++)
            {
                for (int x = 0; x < gridDimensionX; x++)
                {
                    if (!currentData[x, y].Equals(string.Empty) || isHide[x, y] == 1)
                        continue;
                    if (!reach[x, y])
                    {
                        if (isHide[x, y] == 0)
                            broken = true;
                        else if (!IsExist(hideList, x, y))
                            hideList.Add(new int[] { x, y, 620 });
                    }
                    if (isHide[x, y] != -1)
                        continue;
                    for (int corner = 0; corner < 4; corner++)
                    {
                        int j = corner % 2 == 0 ? x - 1 : x + 1;
                        int k = corner < 2 ? y - 1 : y + 1;
                        if (j >= 0 && k >= 0 && j < gridDimensionX && k < gridDimensionY && isHide[j, y] == 1 && isHide[x, k] == 1 && isHide[j, k] == 1 &&
                            !IsExist(unhideList, x, y))
                            unhideList.Add(new int[] { x, y, 660 + corner });
                    }
                }
            }

            for (int i = 0; i < unhideList.Count; i++)
            {
                if (IsExist(hideList, unhideList[i][0], unhideList[i][1]))
                    broken = true;
            }
            return hideList;
        }

        /// <summary>
        /// Adds each undecided neighbour of cell (CanHidePath1) that exits does not hold yet, and
        /// to exitDirs the side it lies on: 0 left, 1 right, 2 up, 3 down.
        /// </summary>
        private void AddExits(Point cell, List<Point> exits, List<int> exitDirs)
        {
            foreach (Point pt in CanHidePath1(cell))
            {
                if (exits.IndexOf(pt) == -1)
                {
                    exits.Add(pt);
                    exitDirs.Add(pt.X < cell.X ? 0 : pt.X > cell.X ? 1 : pt.Y < cell.Y ? 2 : 3);
                }
            }
        }

        /// <summary>
        /// The in-grid cells joined to start through cells that enter accepts, start first; each
        /// is marked in marked, and a cell already marked is not entered.
        /// </summary>
        private List<Point> FloodCells(Point start, bool[,] marked, Func<int, int, bool> enter)
        {
            List<Point> cells = new List<Point> { start };
            marked[start.X, start.Y] = true;
            for (int i = 0; i < cells.Count; i++)
            {
                Point pt = cells[i];
                Point[] side = { new Point(pt.X - 1, pt.Y), new Point(pt.X + 1, pt.Y), new Point(pt.X, pt.Y - 1), new Point(pt.X, pt.Y + 1) };
                foreach (Point next in side)
                {
                    if (next.X >= 0 && next.Y >= 0 && next.X < gridDimensionX && next.Y < gridDimensionY && !marked[next.X, next.Y] && enter(next.X, next.Y))
                    {
                        marked[next.X, next.Y] = true;
                        cells.Add(next);
                    }
                }
            }
            return cells;
        }
    }
}
