/*
 * Decides, for a grid held in isHide (cell states -1, 0 and 1) and currentData (empty or a numeric
 * clue), whether a cell can take a mark, and handles the button that starts and finishes hand
 * entry of a puzzle. The search methods share routePath, turnOver and maxCycle. A caller clears
 * routePath, seeds it with a start cell and zeroes turnOver. A recursive walk (GetRoutePath,
 * IslandSize or IsSeparated) then appends the cells it reaches until no new ones remain or
 * turnOver passes maxCycle. CanHide1 and CanHide2 briefly set a cell to 1 to wall it off, flood
 * each side of it, and compare the clues found with that side's cell count. button1_Click switches
 * on button 1's caption: one click enters setting mode through HandMakePuzzle, and the next
 * validates the clues, resets the grid and hands over to FollowInputData, which ends at placeMode
 * 3.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace Canal
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Probes each 4-neighbour whose isHide is 0. It walls off (col,row) by setting it to 1,
        /// floods the neighbour's side through cells whose isHide is not 1, and returns false when
        /// that side holds no clue, or holds a single clue larger than its cell count. Example: a
        /// 3-cell side with the one clue 4 fails, since 3 &lt; 4. With the clue 3, or with two
        /// clues of any value, it passes. The result is true when every probed side passes or when
        /// no neighbour is 0.
        /// </summary>
        private bool CanHide1(int col, int row)
        {
            // Saves the caller's routePath, because each probe clears and reuses the shared list.
            List<Point> orgRoutePath = new List<Point>();
            for (int i = 0; i < routePath.Count; i++)
            {
                orgRoutePath.Add(routePath[i]);
            }
            List<Point> cluePoint = new List<Point>();

            if (col > 0)
            {
                if (isHide[col - 1, row] == 0)
                {
                    // While the centre cell is 1, GetRoutePath(..., false) cannot pass through it,
                    // so only the neighbour's side of the grid is collected.
                    isHide[col, row] = 1;

                    routePath.Clear();
                    // GetRoutePath never adds its own start point, so the neighbour is seeded
                    // here.
                    routePath.Add(new Point(col - 1, row));

                    // Zeroing turnOver gives each probe its own full maxCycle budget; a walk cut
                    // off there yields a partial side.
                    turnOver = 0;
                    GetRoutePath(new Point(col - 1, row), false);
                    // The cell is set to -1 rather than back to its earlier value, so after any
                    // probe it is -1 whatever it held on entry.
                    isHide[col, row] = -1;

                    for (int i = 0; i < routePath.Count; i++)
                    {
                        if (!currentData[routePath[i].X, routePath[i].Y].Equals(string.Empty))
                        {
                            cluePoint.Add(routePath[i]);
                        }
                    }
                    // checkArea is read before the saved entries go back in, so it counts only
                    // this side, start cell included.
                    int checkArea = routePath.Count;
                    // routePath is not cleared first, so after the probe it holds this side's
                    // cells followed by the saved entries.
                    for (int i = 0; i < orgRoutePath.Count; i++)
                    {
                        routePath.Add(orgRoutePath[i]);
                    }
                    // Only the zero-clue and one-clue cases can fail; with two or more clues the
                    // probe passes and the next neighbour is tried.
                    if (cluePoint.Count == 0 || (cluePoint.Count == 1 && checkArea < int.Parse(currentData[cluePoint[0].X, cluePoint[0].Y])))
                    {
                        return false;
                    }
                }
            }
            if (col < gridDimensionX - 1)
            {
                if (isHide[col + 1, row] == 0)
                {
                    // This is the same probe toward the right-hand neighbour. cluePoint is cleared
                    // because it still holds the clues from the previous probe.
                    cluePoint.Clear();
                    isHide[col, row] = 1;

                    routePath.Clear();
                    routePath.Add(new Point(col + 1, row));

                    turnOver = 0;
                    GetRoutePath(new Point(col + 1, row), false);
                    isHide[col, row] = -1;

                    for (int i = 0; i < routePath.Count; i++)
                    {
                        if (!currentData[routePath[i].X, routePath[i].Y].Equals(string.Empty))
                        {
                            cluePoint.Add(routePath[i]);
                        }
                    }
                    int checkArea = routePath.Count;
                    for (int i = 0; i < orgRoutePath.Count; i++)
                    {
                        routePath.Add(orgRoutePath[i]);
                    }
                    if (cluePoint.Count == 0 || (cluePoint.Count == 1 && checkArea < int.Parse(currentData[cluePoint[0].X, cluePoint[0].Y])))
                    {
                        return false;
                    }
                }
            }
            // The same probe toward the neighbour above (row - 1).
            if (row > 0)
            {
                if (isHide[col, row - 1] == 0)
                {
                    cluePoint.Clear();
                    isHide[col, row] = 1;

                    routePath.Clear();
                    routePath.Add(new Point(col, row - 1));

                    turnOver = 0;
                    GetRoutePath(new Point(col, row - 1), false);
                    isHide[col, row] = -1;

                    for (int i = 0; i < routePath.Count; i++)
                    {
                        if (!currentData[routePath[i].X, routePath[i].Y].Equals(string.Empty))
                        {
                            cluePoint.Add(routePath[i]);
                        }
                    }
                    int checkArea = routePath.Count;
                    for (int i = 0; i < orgRoutePath.Count; i++)
                    {
                        routePath.Add(orgRoutePath[i]);
                    }
                    if (cluePoint.Count == 0 || (cluePoint.Count == 1 && checkArea < int.Parse(currentData[cluePoint[0].X, cluePoint[0].Y])))
                    {
                        return false;
                    }
                }
            }
            // The same probe toward the neighbour below; if it passes too, control reaches the
            // final return true.
            if (row < gridDimensionY - 1)
            {
                if (isHide[col, row + 1] == 0)
                {
                    cluePoint.Clear();
                    isHide[col, row] = 1;

                    routePath.Clear();
                    routePath.Add(new Point(col, row + 1));

                    turnOver = 0;
                    GetRoutePath(new Point(col, row + 1), false);
                    isHide[col, row] = -1;

                    for (int i = 0; i < routePath.Count; i++)
                    {
                        if (!currentData[routePath[i].X, routePath[i].Y].Equals(string.Empty))
                        {
                            cluePoint.Add(routePath[i]);
                        }
                    }
                    int checkArea = routePath.Count;
                    for (int i = 0; i < orgRoutePath.Count; i++)
                    {
                        routePath.Add(orgRoutePath[i]);
                    }
                    if (cluePoint.Count == 0 || (cluePoint.Count == 1 && checkArea < int.Parse(currentData[cluePoint[0].X, cluePoint[0].Y])))
                    {
                        return false;
                    }
                }
            }
            // Reached when every probed side passed, or when no 4-neighbour had isHide 0 and
            // nothing was probed.
            return true;
        }

        /// <summary>
        /// Returns true as soon as a 4-neighbour whose isHide is -1 lies in a region, with
        /// (col,row) walled off, that holds exactly one clue equal to the region's size. Example: 5
        /// connected cells with the single clue 5 pass. The same cells with clues 2 and 3 sum to 5
        /// but fail, because clueCount is 2. After each probe both the cell's isHide and routePath
        /// are restored exactly.
        /// </summary>
        private bool CanHide2(int col, int row)
        {
            // orgRoutePath is refilled from routePath at the start of each probe and cleared at
            // its end, so each probe saves exactly the entries present before it.
            List<Point> orgRoutePath = new List<Point>();
            int clueCount = 0, clueTotal = 0;
            // The cell's own state is kept so that each probe can put it back, whereas CanHide1
            // leaves it at -1.
            int orgCellHide = isHide[col, row];

            if (col > 0)
            {
                // Unlike CanHide1, this probes neighbours whose isHide is -1; the flood itself
                // still passes through any cell that is not 1.
                if (isHide[col - 1, row] == -1)
                {
                    clueCount = clueTotal = 0;
                    isHide[col, row] = 1;

                    for (int i = 0; i < routePath.Count; i++)
                    {
                        orgRoutePath.Add(routePath[i]);
                    }
                    routePath.Clear();
                    routePath.Add(new Point(col - 1, row));
                    turnOver = 0;
                    // With the centre at 1 the walk cannot cross it, so routePath ends up as this
                    // neighbour's side only.
                    GetRoutePath(new Point(col - 1, row), false);

                    for (int i = 0; i < routePath.Count; i++)
                    {
                        if (!currentData[routePath[i].X, routePath[i].Y].Equals(string.Empty))
                        {
                            clueCount++;
                            // clueTotal sums the clue values; when clueCount is 1 it is simply
                            // that clue's value.
                            clueTotal += int.Parse(currentData[routePath[i].X, routePath[i].Y]);
                        }
                    }
                    isHide[col, row] = orgCellHide;

                    // Example: a side of 4 cells with the single clue 4 gives clueCount 1,
                    // clueTotal 4 and checkArea 4, so the test below returns true at once.
                    int checkArea = routePath.Count;
                    routePath.Clear();
                    for (int i = 0; i < orgRoutePath.Count; i++)
                    {
                        routePath.Add(orgRoutePath[i]);
                    }
                    orgRoutePath.Clear();

                    // Returning here skips the remaining neighbours; the cell and routePath have
                    // already been restored.
                    if (clueCount == 1 && clueTotal == checkArea)
                    {
                        return true;
                    }
                }
            }
            // The same probe toward the right-hand neighbour.
            if (col < gridDimensionX - 1)
            {
                if (isHide[col + 1, row] == -1)
                {
                    clueCount = clueTotal = 0;
                    isHide[col, row] = 1;
                    for (int i = 0; i < routePath.Count; i++)
                    {
                        orgRoutePath.Add(routePath[i]);
                    }
                    routePath.Clear();
                    routePath.Add(new Point(col + 1, row));
                    turnOver = 0;
                    GetRoutePath(new Point(col + 1, row), false);

                    for (int i = 0; i < routePath.Count; i++)
                    {
                        if (!currentData[routePath[i].X, routePath[i].Y].Equals(string.Empty))
                        {
                            clueCount++;
                            clueTotal += int.Parse(currentData[routePath[i].X, routePath[i].Y]);
                        }
                    }
                    isHide[col, row] = orgCellHide;

                    int checkArea = routePath.Count;
                    routePath.Clear();
                    for (int i = 0; i < orgRoutePath.Count; i++)
                    {
                        routePath.Add(orgRoutePath[i]);
                    }
                    orgRoutePath.Clear();

                    if (clueCount == 1 && clueTotal == checkArea)
                    {
                        return true;
                    }
                }
            }
            // The same probe toward the neighbour above.
            if (row > 0)
            {
                if (isHide[col, row - 1] == -1)
                {
                    clueCount = clueTotal = 0;
                    isHide[col, row] = 1;
                    for (int i = 0; i < routePath.Count; i++)
                    {
                        orgRoutePath.Add(routePath[i]);
                    }
                    routePath.Clear();
                    routePath.Add(new Point(col, row - 1));
                    turnOver = 0;
                    GetRoutePath(new Point(col, row - 1), false);

                    for (int i = 0; i < routePath.Count; i++)
                    {
                        if (!currentData[routePath[i].X, routePath[i].Y].Equals(string.Empty))
                        {
                            clueCount++;
                            clueTotal += int.Parse(currentData[routePath[i].X, routePath[i].Y]);
                        }
                    }
                    isHide[col, row] = orgCellHide;

                    int checkArea = routePath.Count;
                    routePath.Clear();
                    for (int i = 0; i < orgRoutePath.Count; i++)
                    {
                        routePath.Add(orgRoutePath[i]);
                    }
                    orgRoutePath.Clear();

                    if (clueCount == 1 && clueTotal == checkArea)
                    {
                        return true;
                    }
                }
            }
            // The same probe toward the neighbour below.
            if (row < gridDimensionY - 1)
            {
                if (isHide[col, row + 1] == -1)
                {
                    clueCount = clueTotal = 0;
                    isHide[col, row] = 1;
                    for (int i = 0; i < routePath.Count; i++)
                    {
                        orgRoutePath.Add(routePath[i]);
                    }
                    routePath.Clear();
                    routePath.Add(new Point(col, row + 1));
                    turnOver = 0;
                    GetRoutePath(new Point(col, row + 1), false);

                    for (int i = 0; i < routePath.Count; i++)
                    {
                        if (!currentData[routePath[i].X, routePath[i].Y].Equals(string.Empty))
                        {
                            clueCount++;
                            clueTotal += int.Parse(currentData[routePath[i].X, routePath[i].Y]);
                        }
                    }
                    isHide[col, row] = orgCellHide;

                    int checkArea = routePath.Count;
                    routePath.Clear();
                    for (int i = 0; i < orgRoutePath.Count; i++)
                    {
                        routePath.Add(orgRoutePath[i]);
                    }
                    orgRoutePath.Clear();

                    if (clueCount == 1 && clueTotal == checkArea)
                    {
                        return true;
                    }
                }
            }
            // Reached when no probed side matched, or when no 4-neighbour had isHide -1.
            return false;
        }

        /// <summary>
        /// Walks from pt over all eight neighbours whose isHide is not 1, skipping orgPoint and
        /// pt0, the cell it came from. A candidate on the grid's outer edge is a border hit: the
        /// first hit sets the field halfClosed and any later hit sets separate. A diagonal
        /// neighbour counts as a hit if either of its coordinates is on the edge. Apart from pt0
        /// the walk does not skip cells it has already visited, so only turnOver and maxCycle bound
        /// it.
        /// </summary>
        private bool IsSeparated(bool separate, Point pt, Point pt0)
        {
            // Once a deeper call has reported true, every pending call hands true straight back
            // up.
            if (separate == true)
            {
                return true;
            }
            turnOver++;
            // separate is necessarily false at this point, so a walk that runs out of budget
            // reports not separated.
            if (turnOver > maxCycle)
            {
                return separate;
            }

            List<Point> neighbours = new List<Point>();
            // pt1 ends as the last neighbour position that passed the isHide test, even if
            // orgPoint or pt0 then excluded it, and that value is what destPoint receives below.
            Point pt1 = new Point(-1, -1);

            if (pt.X > 0)
            {
                if (isHide[pt.X - 1, pt.Y] != 1)
                {
                    pt1 = new Point(pt.X - 1, pt.Y);
                    if (!pt1.Equals(orgPoint) && !pt1.Equals(pt0))
                    {
                        // halfClosed is a field and is never reset here, so it carries across the
                        // whole recursion. If it is false on the first call, two border hits are
                        // needed; if it is already true, one suffices.
                        if (pt1.X == 0)
                        {
                            if (halfClosed)
                            {
                                separate = true;
                            }
                            else
                            {
                                halfClosed = true;
                            }
                        }
                        neighbours.Add(pt1);
                    }
                }
            }
            if (pt.X < gridDimensionX - 1)
            {
                if (isHide[pt.X + 1, pt.Y] != 1)
                {
                    pt1 = new Point(pt.X + 1, pt.Y);
                    if (!pt1.Equals(orgPoint) && !pt1.Equals(pt0))
                    {
                        if (pt1.X == gridDimensionX - 1)
                        {
                            if (halfClosed)
                            {
                                separate = true;
                            }
                            else
                            {
                                halfClosed = true;
                            }
                        }
                        neighbours.Add(pt1);

                    }
                }
            }
            if (pt.Y < gridDimensionY - 1)
            {
                if (isHide[pt.X, pt.Y + 1] != 1)
                {
                    pt1 = new Point(pt.X, pt.Y + 1);
                    if (!pt1.Equals(orgPoint) && !pt1.Equals(pt0))
                    {
                        if (pt1.Y == gridDimensionY - 1)
                        {
                            if (halfClosed)
                            {
                                separate = true;
                            }
                            else
                            {
                                halfClosed = true;
                            }
                        }
                        neighbours.Add(pt1);

                    }
                }
            }
            if (pt.Y > 0)
            {
                if (isHide[pt.X, pt.Y - 1] != 1)
                {
                    pt1 = new Point(pt.X, pt.Y - 1);
                    if (!pt1.Equals(orgPoint) && !pt1.Equals(pt0))
                    {
                        if (pt1.Y == 0)
                        {
                            if (halfClosed)
                            {
                                separate = true;
                            }
                            else
                            {
                                halfClosed = true;
                            }
                        }
                        neighbours.Add(pt1);

                    }
                }
            }
            // Diagonal steps are allowed, so cells that touch only at a corner are treated as
            // connected.
            if (pt.X > 0 && pt.Y > 0)
            {
                if (isHide[pt.X - 1, pt.Y - 1] != 1)
                {
                    pt1 = new Point(pt.X - 1, pt.Y - 1);
                    if (!pt1.Equals(orgPoint) && !pt1.Equals(pt0))
                    {
                        if (pt1.X == 0 || pt1.Y == 0)
                        {
                            if (halfClosed)
                            {
                                separate = true;
                            }
                            else
                            {
                                halfClosed = true;
                            }
                        }
                        neighbours.Add(pt1);

                    }
                }
            }
            if (pt.X < gridDimensionX - 1 && pt.Y > 0)
            {
                if (isHide[pt.X + 1, pt.Y - 1] != 1)
                {
                    pt1 = new Point(pt.X + 1, pt.Y - 1);
                    if (!pt1.Equals(orgPoint) && !pt1.Equals(pt0))
                    {
                        if (pt1.X == gridDimensionX - 1 || pt1.Y == 0)
                        {
                            if (halfClosed)
                            {
                                separate = true;
                            }
                            else
                            {
                                halfClosed = true;
                            }
                        }
                        neighbours.Add(pt1);

                    }
                }
            }
            if (pt.X < gridDimensionX - 1 && pt.Y < gridDimensionY - 1)
            {
                if (isHide[pt.X + 1, pt.Y + 1] != 1)
                {
                    pt1 = new Point(pt.X + 1, pt.Y + 1);
                    if (!pt1.Equals(orgPoint) && !pt1.Equals(pt0))
                    {
                        if (pt1.X == gridDimensionX - 1 || pt1.Y == gridDimensionY - 1)
                        {
                            if (halfClosed)
                            {
                                separate = true;
                            }
                            else
                            {
                                halfClosed = true;
                            }
                        }
                        neighbours.Add(pt1);

                    }
                }
            }
            if (pt.X > 0 && pt.Y < gridDimensionY - 1)
            {
                if (isHide[pt.X - 1, pt.Y + 1] != 1)
                {
                    pt1 = new Point(pt.X - 1, pt.Y + 1);
                    if (!pt1.Equals(orgPoint) && !pt1.Equals(pt0))
                    {
                        if (pt1.X == 0 || pt1.Y == gridDimensionY - 1)
                        {
                            if (halfClosed)
                            {
                                separate = true;
                            }
                            else
                            {
                                halfClosed = true;
                            }
                        }
                        neighbours.Add(pt1);

                    }
                }
            }
            // Neighbours are recorded in routePath without duplicates, but the recursion below
            // does not consult routePath when choosing where to go.
            for (int i = 0; i < neighbours.Count; i++)
            {
                if (routePath.IndexOf(neighbours[i]) == -1)
                {
                    routePath.Add(neighbours[i]);
                }
            }

            for (int i = 0; i < neighbours.Count; i++)
            {
                // Tested before each recursion, so once any branch reports separation the
                // remaining neighbours are dropped.
                if (separate == true)
                {
                    destPoint = pt1;
                    neighbours.Clear();
                    break;
                }
                separate = IsSeparated(separate, neighbours[i], pt);
            }
            return separate;
        }

        /// <summary>
        /// ルート検査：マスの色（isHide[,]配列）を反映した盤面データを作る
        /// </summary>
        /// <param name="pt">XY座標</param>
        /// <param name="hide">現在位置の検査の場合はfalse;島数値マスの検査の場合はtrue</param>
        private void GetRoutePath(Point pt, bool hide)
        {
            // turnOver is shared with the other walks and only counts up here, so a fresh walk
            // needs it zeroed. Once it passes maxCycle the walk stops and routePath is only
            // partial.
            turnOver++;
            if (turnOver > maxCycle)
            {
                return;
            }

            List<Point> neighbours = new List<Point>();
            Point pt1;

            // With hide true the walk follows cells whose isHide is 1; with hide false it follows
            // every other cell, whether 0 or -1.
            if (pt.X > 0)
            {
                if ((hide.Equals(true) && isHide[pt.X - 1, pt.Y] == 1) || (hide.Equals(false) && isHide[pt.X - 1, pt.Y] != 1))
                {
                    pt1 = new Point(pt.X - 1, pt.Y);
                    // A cell already in routePath has been reached before, so this test stops the
                    // fill from looping and keeps each cell in the list once.
                    if (routePath.IndexOf(pt1) == -1 && neighbours.IndexOf(pt1) == -1)
                    {
                        neighbours.Add(pt1);
                    }
                }
            }
            if (pt.X < gridDimensionX - 1)
            {
                if ((hide.Equals(true) && isHide[pt.X + 1, pt.Y] == 1) || (hide.Equals(false) && isHide[pt.X + 1, pt.Y] != 1))
                {
                    pt1 = new Point(pt.X + 1, pt.Y);
                    if (routePath.IndexOf(pt1) == -1 && neighbours.IndexOf(pt1) == -1)
                    {
                        neighbours.Add(pt1);

                    }
                }
            }
            if (pt.Y > 0)
            {
                if ((hide.Equals(true) && isHide[pt.X, pt.Y - 1] == 1) || (hide.Equals(false) && isHide[pt.X, pt.Y - 1] != 1))
                {
                    pt1 = new Point(pt.X, pt.Y - 1);
                    if (routePath.IndexOf(pt1) == -1 && neighbours.IndexOf(pt1) == -1)
                    {
                        neighbours.Add(pt1);

                    }
                }
            }
            if (pt.Y < gridDimensionY - 1)
            {
                if ((hide.Equals(true) && isHide[pt.X, pt.Y + 1] == 1) || (hide.Equals(false) && isHide[pt.X, pt.Y + 1] != 1))
                {
                    pt1 = new Point(pt.X, pt.Y + 1);
                    if (routePath.IndexOf(pt1) == -1 && neighbours.IndexOf(pt1) == -1)
                    {
                        neighbours.Add(pt1);

                    }
                }
            }
            if (neighbours.Count < 1)
            {
                return;
            }
            // All new neighbours are added before any recursion, so a sibling reached again from a
            // deeper call is already present and is skipped. Example: from (1,1) on an open 3×3
            // grid with hide false, (0,1), (2,1), (1,0) and (1,2) are added first, and then each
            // is expanded in that order.
            for (int i = 0; i < neighbours.Count; i++)
            {
                routePath.Add(neighbours[i]);
            }
            for (int i = 0; i < neighbours.Count; i++)
            {
                GetRoutePath(neighbours[i], hide);
            }
        }

        /// <summary>
        /// Grows routePath through 4-neighbours whose isHide is 0. hasClue is worked out again from
        /// the whole routePath on every call. Once routePath holds a clue cell only empty cells are
        /// added, so a further clue ends the growth on that side. While no clue is present, several
        /// clue cells can join in the same call. The caller seeds routePath and zeroes turnOver.
        /// Past maxCycle the result is only partial.
        /// </summary>
        private void IslandSize(Point pt)
        {
            turnOver++;
            if (turnOver > maxCycle)
            {
                return;
            }
            // hasClue is found by scanning routePath, so the start cell the caller seeded counts
            // as well.
            bool hasClue = false;

            for (int i = 0; i < routePath.Count; i++)
            {
                if (!currentData[routePath[i].X, routePath[i].Y].Equals(string.Empty))
                {
                    hasClue = true;
                    break;
                }
            }
            List<Point> neighbours = new List<Point>();
            // pt1 is built before the bounds check but is only indexed inside it.
            Point pt1 = new Point(pt.X - 1, pt.Y);

            if (pt.X > 0)
            {
                // Only cells whose isHide is 0 can join; cells at -1 or 1 stop the growth.
                if (isHide[pt1.X, pt1.Y] == 0)
                {
                    // With a clue already present only empty cells pass; with none yet, a clue
                    // cell passes too.
                    if ((hasClue && currentData[pt1.X, pt1.Y].Equals(string.Empty)) || (!hasClue))
                    {
                        if (routePath.IndexOf(pt1) == -1 && neighbours.IndexOf(pt1) == -1)
                        {
                            neighbours.Add(pt1);

                        }
                    }
                }
            }
            pt1 = new Point(pt.X + 1, pt.Y);
            if (pt.X < gridDimensionX - 1)
            {
                if (isHide[pt1.X, pt.Y] == 0)
                {
                    if ((hasClue && currentData[pt1.X, pt1.Y].Equals(string.Empty)) || (!hasClue))
                    {
                        if (routePath.IndexOf(pt1) == -1 && neighbours.IndexOf(pt1) == -1)
                        {
                            neighbours.Add(pt1);

                        }
                    }
                }
            }
            pt1 = new Point(pt.X, pt.Y + 1);
            if (pt.Y < gridDimensionY - 1)
            {
                if (isHide[pt1.X, pt1.Y] == 0)
                {
                    if ((hasClue && currentData[pt1.X, pt1.Y].Equals(string.Empty)) || (!hasClue))
                    {
                        if (routePath.IndexOf(pt1) == -1 && neighbours.IndexOf(pt1) == -1)
                        {
                            neighbours.Add(pt1);

                        }
                    }
                }
            }
            pt1 = new Point(pt.X, pt.Y - 1);
            if (pt.Y > 0)
            {
                if (isHide[pt1.X, pt1.Y] == 0)
                {
                    if ((hasClue && currentData[pt1.X, pt1.Y].Equals(string.Empty)) || (!hasClue))
                    {
                        if (routePath.IndexOf(pt1) == -1 && neighbours.IndexOf(pt1) == -1)
                        {
                            neighbours.Add(pt1);

                        }
                    }
                }
            }
            if (neighbours.Count < 1)
            {
                return;
            }
            // Neighbours join routePath before the recursion, so the next call's hasClue scan
            // already sees them.
            for (int i = 0; i < neighbours.Count; i++)
            {
                routePath.Add(neighbours[i]);
            }

            for (int i = 0; i < neighbours.Count; i++)
            {
                IslandSize(neighbours[i]);
            }
        }

        /// <summary>
        /// 垂直に反転させる
        /// </summary>
        private void VerticalFlip()
        {
            // Array.Copy copies the 2-D array flattened in row-major order, so values keep their
            // indices only while isHide has the same maxDim by maxDim shape. The copy keeps the
            // old values readable while isHide is overwritten in place.
            int[,] temp = new int[maxDim, maxDim];
            Array.Copy(isHide, temp, isHide.Length);
            for (int col = 0; col < gridDimensionX; col++)
            {
                for (int row = 0; row < gridDimensionY; row++)
                {
                    // Row r takes its value from row gridDimensionY-1-r. With 5 rows, rows 0 and 4
                    // swap, 1 and 3 swap, and 2 stays. Only isHide inside the active grid changes;
                    // currentData is not touched.
                    isHide[col, row] = temp[col, gridDimensionY - 1 - row];
                }
            }
        }

        /// <summary>
        /// 水平に反転させる
        /// </summary>
        private void HorizontalFlip()
        {
            int[,] temp = new int[maxDim, maxDim];
            Array.Copy(isHide, temp, isHide.Length);
            for (int row = 0; row < gridDimensionY; row++)
            {
                for (int col = 0; col < gridDimensionX; col++)
                {
                    // Column c takes its value from column gridDimensionX-1-c. On a 4-wide grid, 0
                    // and 3 swap and 1 and 2 swap.
                    isHide[col, row] = temp[gridDimensionX - 1 - col, row];
                }
            }
        }

        /// <summary>
        /// Button 1 acts on its caption. The caption tested below starts hand entry, and
        /// HandMakePuzzle swaps in another caption. The next click then runs the else branch, which
        /// checks the entered clues and either warns or ends entry through FollowInputData.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            if (currentThread != null)
            {
                if (currentThread.IsAlive)
                {
                    return;
                }
            }
            if (button[1].Text.Equals("入力出題(&M)"))
            {
                // placeMode and autoMake are saved before being forced to 1 and false, so the
                // Cancel path and an aborted save can put them back.
                routeData.Clear();
                int orgPlaceMode = placeMode;
                bool orgAutoMake = autoMake;
                placeMode = 1;
                autoMake = false;
                bool hasWork = false;

                // A cell marked 1 or holding a clue counts as existing work; the breaks leave both
                // loops at the first such cell.
                for (int row = 0; row < gridDimensionY; row++)
                {
                    for (int col = 0; col < gridDimensionX; col++)
                    {
                        if (isHide[col, row] == 1 || !currentData[col, row].Equals(string.Empty))
                        {
                            hasWork = true;
                            break;
                        }
                    }
                    if (hasWork)
                    {
                        break;
                    }
                }
                if (hasWork)
                {
                    DialogResult dr = MessageBox.Show("現在のパズルを利用しますか？", "確認", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);
                    // Yes keeps the current clues (mode 0 records them in routeData). No clears
                    // the table (mode 1), after offering to save unsaved data.
                    if (dr.Equals(DialogResult.Yes))
                    {
                        HandMakePuzzle(0);
                        return;
                    }
                    else if (dr.Equals(DialogResult.No))
                    {
                        if (!saveData)
                        {
                            // A result of 1 aborts, and placeMode and autoMake are put back
                            // because they were changed above.
                            if (ConfirmSaveData(1) == 1)
                            {
                                placeMode = orgPlaceMode;
                                autoMake = orgAutoMake;
                                return;
                            }
                        }
                        HandMakePuzzle(1);
                        return;
                    }
                    else
                    {
                        // Cancel enters no setting mode, so the mode is put back as well.
                        placeMode = orgPlaceMode;
                        autoMake = orgAutoMake;
                        SetStatusLabel(1, "");
                        // Whether or not button 6 was enabled, nothing further runs after this,
                        // because this branch is the last code in the method.
                        if (button[6].Enabled)
                        {
                            button[6].Enabled = false;
                            return;
                        }
                    }
                }
                else
                {
                    HandMakePuzzle(1);
                    return;
                }
            }
            else
            {
                SetStatusLabel(1, "");
                bool cluesTouch = false;
                bool detected = false;
                hideSize = 0;

                // Every cell is reset to -1 and its text box shows the clue again, so marks made
                // during entry are dropped.
                for (int row = 0; row < gridDimensionY; row++)
                {
                    for (int col = 0; col < gridDimensionX; col++)
                    {
                        isHide[col, row] = -1;
                        // Text boxes are stored row-major: (col,row) is index col + row ×
                        // gridDimensionX, so (2,3) on a 5-wide grid is 17.
                        textBox[col + row * gridDimensionX].BackColor = Color.Transparent;
                        textBox[col + row * gridDimensionX].Text = currentData[col, row];
                        if (!currentData[col, row].Equals(string.Empty))
                        {
                            // A clue with another clue directly left, right, above or below sets
                            // cluesTouch; diagonal contact does not.
                            if ((col > 0 && !currentData[col - 1, row].Equals(string.Empty)) ||
                                (col < gridDimensionX - 1 && !currentData[col + 1, row].Equals(string.Empty)) ||
                                (row > 0 && !currentData[col, row - 1].Equals(string.Empty)) ||
                                (row < gridDimensionY - 1 && !currentData[col, row + 1].Equals(string.Empty)))
                            {
                                cluesTouch = true;
                            }
                            int cellValue = int.Parse(currentData[col, row]);
                            // hideSize first sums the clue values and is turned into a non-clue
                            // cell count further down. Example: clues 3 and 4 on 5×5 give 7 here
                            // and 25 − 7 = 18 below.
                            hideSize += cellValue;
                            // Compares each clue with the three cells it maps to under a quarter
                            // turn either way and under a half turn. The bounds tests keep the
                            // quarter-turn positions inside a non-square grid. Example on 5×5:
                            // (1,0) maps to (4,1), (0,3) and (3,4). orgData keeps the first clue,
                            // in row-major order, whose three images all lack its value.
                            // detected is reset before it is used later, so only orgData
                            // carries this result.
                            if (!detected && gridDimensionY - 1 - row < gridDimensionX && col < gridDimensionY)
                            {
                                if (currentData[gridDimensionY - 1 - row, col].Equals(string.Empty) ||
                                    (!currentData[gridDimensionY - 1 - row, col].Equals(string.Empty) &&
                                    int.Parse(currentData[gridDimensionY - 1 - row, col]) != cellValue))
                                {
                                    if (row < gridDimensionX && gridDimensionX - 1 - col < gridDimensionY)
                                    {
                                        if (currentData[row, gridDimensionX - 1 - col].Equals(string.Empty) ||
                                            (!currentData[row, gridDimensionX - 1 - col].Equals(string.Empty) &&
                                            int.Parse(currentData[row, gridDimensionX - 1 - col]) != cellValue))
                                        {
                                            if (currentData[gridDimensionX - 1 - col, gridDimensionY - 1 - row].Equals(string.Empty) ||
                                                (!currentData[gridDimensionX - 1 - col, gridDimensionY - 1 - row].Equals(string.Empty) &&
                                                int.Parse(currentData[gridDimensionX - 1 - col, gridDimensionY - 1 - row]) != cellValue))
                                            {
                                                orgData = new int[] { col, row, cellValue };
                                                detected = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                }
                // A zero sum, from no clues or only zero clues, leaves setting mode without
                // validation. Buttons 0–2, 10 and those above 22 go into buttonEnabled, tool strip
                // buttons 1 and 6 are disabled, and placeMode becomes -1.
                if (hideSize == 0)
                {
                    buttonEnabled.Clear();
                    for (int i = 0; i < button.Length; i++)
                    {
                        if (i < 3 || i == 10 || i > 22)
                        {
                            buttonEnabled.Add(i);
                        }
                    }
                    EnableButtons();

                    for (int i = 0; i < toolStripButton.Length; i++)
                    {
                        if (i == 1 || i == 6)
                        {
                            toolStripButton[i].Enabled = false;
                        }
                        else
                        {
                            toolStripButton[i].Enabled = true;
                        }
                    }
                    placeMode = -1;
                    button[1].Text = "入力出題(&M)";
                    return;
                }

                int clueCount = 0;
                int clueTotal = 0;
                int clueCol = -1, clueRow = -1;
                detected = false;
                // Counts the clues and totals them. clueCol and clueRow end at the last clue in
                // row-major order, which is the only clue when clueCount is 1.
                for (int row = 0; row < gridDimensionY; row++)
                {
                    for (int col = 0; col < gridDimensionX; col++)
                    {
                        if (!currentData[col, row].Equals(string.Empty))
                        {
                            clueCount++;
                            clueCol = col;
                            clueRow = row;
                            clueTotal += int.Parse(currentData[col, row]);
                        }
                    }
                }
                hideSize = gridDimensionX * gridDimensionY - hideSize;

                List<int[]> canalCells = new List<int[]>();
                // Only a lone clue smaller than the whole grid is checked against the Count of
                // CanalSize's list. Example: on 5×5, if that list has 20 entries the clue must be
                // at least 5, so a clue of 4 sets detected and the warning reports 5.
                if (clueCount == 1 && clueTotal < gridDimensionX * gridDimensionY)
                {
                    canalCells = CanalSize(clueCol, clueRow);
                    if (clueTotal < gridDimensionX * gridDimensionY - canalCells.Count)
                    {
                        detected = true;
                    }
                }
                if (cluesTouch || detected)
                {
                    string warnTxt = "";
                    // cluesTouch is tested first, so when both problems are present only the
                    // touching clues are reported.
                    if (cluesTouch)
                    {
                        warnTxt = "数値マスの配置が不適切です\n（数値マスを上下左右に接続することはできません）\n出題を続けますか？\n";
                    }
                    else if (detected)
                    {
                        warnTxt = string.Format("数値マスの値は{0}以上が必要です\n出題を続けますか？\n", gridDimensionX * gridDimensionY - canalCells.Count);
                    }
                    DialogResult dr = MessageBox.Show(warnTxt, "確認", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
                    // OK returns with the caption unchanged, so the user can edit and click again.
                    // Cancel restores the entry caption, sets placeMode to -1, marks the data
                    // saved, empties the undo data and restores the idle button set.
                    if (dr.Equals(DialogResult.Cancel))
                    {
                        button[1].Text = "入力出題(&M)";
                        placeMode = -1;
                        saveData = true;
                        cvData.Clear();
                        cvMode = -1;
                        undoCount = redoCount = cvCount = 0;

                        buttonEnabled.Clear();
                        for (int i = 0; i < button.Length; i++)
                        {
                            if (i < 3 || i == 10 || i > 22)
                            {
                                buttonEnabled.Add(i);
                            }
                        }
                        EnableButtons();

                        for (int i = 0; i < toolStripButton.Length; i++)
                        {
                            if (i == 1 || i == 6)
                            {
                                toolStripButton[i].Enabled = false;
                            }
                            else
                            {
                                toolStripButton[i].Enabled = true;
                            }
                        }
                    }
                    return;
                }
                // From here the clues are accepted. The undo data is emptied, so cCount and oCount
                // both start at 0.
                button[1].Text = "入力出題(&M)";
                cvData.Clear();
                cvMode = undoCount = redoCount = cvCount = 0;
                cCount = cvData.Count;
                oCount = cvCount;

                saveData = false;
                FollowInputData();
                bool bRouteData = false;

                // bRouteData stays true only if every clue recorded by HandMakePuzzle(0) is still
                // at its cell with the same nonzero value; clues added since do not affect it.
                // Example: a recorded {2,3,4} whose cell now holds 5 makes it false. An empty
                // routeData, as after HandMakePuzzle(1), leaves it false.
                if (routeData.Count > 0)
                {
                    bRouteData = true;
                    for (int i = 0; i < routeData.Count; i++)
                    {
                        int col = routeData[i][0];
                        int row = routeData[i][1];
                        int value = (!currentData[col, row].Equals(string.Empty)) ? int.Parse(currentData[col, row]) : 0;
                        if (value == 0 || value != routeData[i][2])
                        {
                            bRouteData = false;
                            break;
                        }
                    }
                }

                // orgHide0 and orgHide00 are overwritten with the freshly reset grid only when the
                // recorded clues changed or none were recorded; otherwise their earlier contents
                // are kept.
                if (!bRouteData)
                {
                    Array.Copy(isHide, orgHide0, isHide.Length);
                    Array.Copy(isHide, orgHide00, isHide.Length);
                }

                SetCurrentCell();
                textBox[currentIndex].Focus();
            }
        }

        /// <summary>
        /// mode 0 keeps the clues and records each one as {col, row, value}. mode 1 clears the
        /// table, and any other value does neither. Both paths enter setting mode with button 1 and
        /// buttons 11 to 21 enabled.
        /// </summary>
        private void HandMakePuzzle(int mode)
        {
            ClearTableModification();
            if (mode == 0)
            {
                routeData.Clear();
                // routeData is filled column by column, so its order differs from the row-major
                // scans in button1_Click.
                for (int i = 0; i < gridDimensionX; i++)
                {
                    for (int j = 0; j < gridDimensionY; j++)
                    {
                        if (!currentData[i, j].Equals(string.Empty))
                        {
                            routeData.Add(new int[] { i, j, int.Parse(currentData[i, j]) });
                        }
                    }
                }
            }
            else if (mode == 1)
            {
                ResetNumberTable();
            }

            button[1].Text = "出題完了(&M)";
            placeMode = 1;
            // cvData is emptied and undoCount and redoCount are zeroed, but cvCount keeps its
            // value here.
            mouseMove = false;
            cvData.Clear();
            cvMode = undoCount = redoCount = 0;
            EnableTimer1(false);
            buttonEnabled.Clear();

            for (int i = 0; i < button.Length; i++)
            {
                if (i == 1 || (i > 10 && i < 22))
                {
                    buttonEnabled.Add(i);
                }
            }
            
            EnableButtons();

            for (int i = 0; i < toolStripButton.Length; i++)
            {
                if ((i > 1 && i <= 5) || i > 6)
                {
                    toolStripButton[i].Enabled = true;
                }
                else
                {
                    toolStripButton[i].Enabled = false;
                }
            }
            SetStatusLabel(1, "出題が完了したら「出題完了」ボタンをクリックして下さい");
            SetStatusLabel(2, "");
        }

        /// <summary>
        /// Commits the entered grid. Cells whose text box is transparent become -1, isHide is
        /// snapshotted into orgHide and the undo data is emptied. Buttons 0–5, 10 and those above
        /// 22 go into buttonEnabled, and placeMode ends at 3 with timer 1 running.
        /// </summary>
        private void FollowInputData()
        {
            for (int row = 0; row < gridDimensionY; row++)
            {
                for (int col = 0; col < gridDimensionX; col++)
                {
                    // Cells with any other back colour keep their isHide value. button1_Click has
                    // just set every box transparent, so on that path the whole grid becomes -1.
                    if (textBox[col + row * gridDimensionX].BackColor.Equals(Color.Transparent))
                    {
                        isHide[col, row] = -1;
                    }
                }
            }

            // The snapshot is taken after the reset above, so orgHide holds the starting state of
            // play.
            Array.Copy(isHide, orgHide, isHide.Length);
            cvData.Clear();
            cvMode = undoCount = redoCount = cvCount = 0;
            buttonEnabled.Clear();

            for (int i = 0; i < button.Length; i++)
            {
                if (i < 6 || i == 10 || i > 22)
                {
                    buttonEnabled.Add(i);
                }
            }
            
            EnableButtons();

            // With placeMode 4 the save menu item follows saveData. With placeMode 1 the data is
            // marked unsaved and the item is enabled. Any other mode leaves both alone.
            if (placeMode == 4)
            {
                保存ToolStripMenuItem.Enabled = !saveData;
                toolStripButton[1].Enabled = !saveData;
            }
            else if (placeMode == 1)
            {
                saveData = false;
                if (保存ToolStripMenuItem.Enabled.Equals(false))
                {
                    保存ToolStripMenuItem.Enabled = true;
                }
            }

            // Tool strip button 1 follows !saveData, so after the placeMode 1 branch it is
            // enabled; button 6 is disabled in every case here.
            for (int i = 0; i < toolStripButton.Length; i++)
            {
                if (i == 1)
                {
                    toolStripButton[i].Enabled = !saveData;
                }
                else if (i == 6)
                {
                    toolStripButton[i].Enabled = false;
                }
                else
                {
                    toolStripButton[i].Enabled = true;
                }
            }
            // placeMode is set last, after the checks above have read its previous value.
            placeMode = 3;
            EnableTimer1(true);
            SetStatusLabel(1, "");
        }
    }
}
