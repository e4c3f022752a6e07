/*
 * Helpers that check regions of the Form1 grid, plus routines that reset and draw it. The grid
 * keeps each cell's text in currentData and a state of -1, 0 or 1 in isHide. UnHideLocked and
 * HybridLocked look at a cell's four neighbours and return 0 when the cell is shut in, or 1 to 4
 * when it has a single opening to the right, left, below or above. CanExtendUnHide and
 * ExtendUnHide build on those codes: they refill the shared routePath through IslandSize or
 * GetRoutePath, flip isHide entries for a moment, and compare region sizes with a cell's number.
 * Each method that rewrites routePath copies it first and writes the copy back before returning.
 * ExtendUnHide reads orgPoint, which CanExtendUnHide assigns, and CellShare and WithinTerritory
 * measure reach from numbered cells.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Timers;

namespace Canal
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// A neighbour counts as closed when it is off the grid, has isHide 0 or holds a number,
        /// and as open when it has isHide -1 and no number. Returns 1, 2, 3 or 4 when three sides
        /// are closed and the open one is right, left, below or above, and 0 when all four are
        /// closed. Otherwise it returns -1, which covers a side with isHide 1 and no number.
        /// Example: with top and bottom closed, col 0 and the right cell -1 and empty, the answer
        /// is 1.
        /// </summary>
        private int UnHideLocked(int col, int row)
        {
            int dir = -1;
            // First case: above and below are both closed, so only a horizontal opening is looked
            // for.
            if ((row == 0 || (row > 0 && (isHide[col, row - 1] == 0 || !currentData[col, row - 1].Equals(string.Empty))))
                && (row == gridDimensionY - 1 || (row < gridDimensionY - 1 && (isHide[col, row + 1] == 0 || !currentData[col, row + 1].Equals(string.Empty)))))
            {
                // Left is closed, so the right cell decides. In the last column nothing is set
                // here, so even a fully closed cell returns -1 there.
                if (col == 0 || (col > 0 && (isHide[col - 1, row] == 0 || !currentData[col - 1, row].Equals(string.Empty))))
                {
                    if (col < gridDimensionX - 1)
                    {
                        if (isHide[col + 1, row] == -1 && currentData[col + 1, row].Equals(string.Empty))
                        {
                            dir = 1;
                        }
                        else if (isHide[col + 1, row] == 0 || !currentData[col + 1, row].Equals(string.Empty))
                        {
                            dir = 0;
                        }
                    }
                }
                else if (col == gridDimensionX - 1 || (col < gridDimensionX - 1 && (isHide[col + 1, row] == 0 || !currentData[col + 1, row].Equals(string.Empty))))
                {
                    // Right is closed but left is not; the left cell decides between 2 and -1.
                    if (col > 0)
                    {
                        if (isHide[col - 1, row] == -1 && currentData[col - 1, row].Equals(string.Empty))
                        {
                            dir = 2;
                        }
                        else if (isHide[col - 1, row] == 0 || !currentData[col - 1, row].Equals(string.Empty))
                        {
                            dir = 0;
                        }
                    }
                }
            }
            else if(col == 0 || (col > 0 && (isHide[col - 1, row] == 0 || !currentData[col - 1, row].Equals(string.Empty))))
            {
                // Reached when above or below is not closed; with left and right both closed, only
                // a vertical opening is looked for.
                if (col == gridDimensionX - 1 || (col < gridDimensionX - 1 && (isHide[col + 1, row] == 0 || !currentData[col + 1, row].Equals(string.Empty))))
                {
                    // Above is closed, so the cell below decides between 3 and 0.
                    if (row == 0 || (row > 0 && (isHide[col, row - 1] == 0 || !currentData[col, row - 1].Equals(string.Empty))))
                    {
                        if (row < gridDimensionY - 1)
                        {
                            if (isHide[col, row + 1] == -1 && currentData[col, row + 1].Equals(string.Empty))
                            {
                                dir = 3;
                            }
                            else if (isHide[col, row + 1] == 0 || !currentData[col, row + 1].Equals(string.Empty))
                            {
                                dir = 0;
                            }
                        }
                    }
                    else if (row == gridDimensionY - 1 || (row < gridDimensionY - 1 && (isHide[col, row + 1] == 0 || !currentData[col, row + 1].Equals(string.Empty))))
                    {
                        // Below is closed, so the cell above decides whether the answer is 4.
                        if (row > 0)
                        {
                            if (isHide[col, row - 1] == -1 && currentData[col, row - 1].Equals(string.Empty))
                            {
                                dir = 4;
                            }
                            else if (isHide[col, row - 1] == 0 || !currentData[col, row - 1].Equals(string.Empty))
                            {
                                dir = 0;
                            }
                        }
                    }
                }
            }
            return dir;
        }

        /// <summary>
        /// 流し塗り可能かどうか
        /// </summary>
        private int HybridLocked(int col, int row)
        {
            // Returns 0 when no neighbour has isHide -1. Otherwise it looks for one way out: a
            // side is closed when it is off the grid, its isHide is not -1 or it holds a number,
            // and the opening is any neighbour with isHide -1, numbered or not. Codes 1 to 4 mean
            // right, left, below and above, matching the steps ExtendUnHide takes, and -1 means no
            // single opening. Example: top and bottom at 0, col 0 and right cell -1 give 1.
            int dir = -1;
            // Enclosure test: every side is off the grid or has isHide other than -1; numbers play
            // no part in this test.
            if (col == 0 || (col > 0 && isHide[col - 1, row] != -1))
            {
                if (col == gridDimensionX - 1 || (col < gridDimensionX - 1 && isHide[col + 1, row] != -1))
                {
                    if (row == 0 || (row > 0 && isHide[col, row - 1] != -1))
                    {
                        if (row == gridDimensionY - 1 || (row < gridDimensionY - 1 && isHide[col, row + 1] != -1))
                        {
                            dir = 0;
                        }
                    }
                }
            }
            // Both vertical sides are closed, so only a horizontal opening can be reported. The
            // opposite side must be off the grid, 0, 1 or numbered.
            if ((row == 0 || (row > 0 && (isHide[col, row - 1] != -1 || !currentData[col, row - 1].Equals(string.Empty))))
                && (row == gridDimensionY - 1 || (row < gridDimensionY - 1 && (isHide[col, row + 1] != -1 || !currentData[col, row + 1].Equals(string.Empty)))))
            {
                if (col < gridDimensionX - 1 && isHide[col + 1, row] == -1 && (col == 0 || (col > 0 && (isHide[col - 1, row] == 1 || isHide[col - 1, row] == 0 || !currentData[col - 1, row].Equals(string.Empty)))))
                {
                    dir = 1;
                }
                else if (col > 0 && isHide[col - 1, row] == -1 && (col == gridDimensionX - 1 || (col < gridDimensionX - 1 && (isHide[col + 1, row] == 1 || isHide[col + 1, row] == 0 || !currentData[col + 1, row].Equals(string.Empty)))))
                {
                    dir = 2;
                }
            }
            else if (col == 0 || (col > 0 && (isHide[col - 1, row] != -1 || !currentData[col - 1, row].Equals(string.Empty))))
            {
                // Reached when a vertical side is open but both horizontal sides are closed; the
                // vertical opening is chosen the same way.
                if (col == gridDimensionX - 1 || (col < gridDimensionX - 1 && (isHide[col + 1, row] != -1 || !currentData[col + 1, row].Equals(string.Empty))))
                {
                    if (row < gridDimensionY - 1 && isHide[col, row + 1] == -1 && (row == 0 || (row > 0 && (isHide[col, row - 1] == 1 || isHide[col, row - 1] == 0 || !currentData[col, row - 1].Equals(string.Empty)))))
                    {
                        dir = 3;
                    }
                    else if (row > 0 && isHide[col, row - 1] == -1 && (row == gridDimensionY - 1 || (row < gridDimensionY - 1 && (isHide[col, row + 1] == 1 || isHide[col, row + 1] == 0 || !currentData[col, row + 1].Equals(string.Empty)))))
                    {
                        dir = 4;
                    }
                }
            }
            return dir;
        }

        /// <summary>
        /// 領域を広げられるかどうか
        /// </summary>
        private int CanExtendUnHide(int j, int i)
        {
            // Starts from HybridLocked on the cell at column j, row i. Only a direction of 1 to 4
            // leads to the checks below; any other value is returned as it is, with routePath
            // untouched. The checks can only lower the direction to 0, so a non-zero result is
            // HybridLocked's own direction.
            int dir = HybridLocked(j,i);
            int count = 0;
            int col, row;
            int ii, jj;
            ii = jj = -1;
            if (dir > 0)
            {
                // routePath is shared with IslandSize, which is re-seeded several times below, so
                // a copy is kept and written back at the end.
                List<Point> orgList = new List<Point>();
                for (int n = 0; n < routePath.Count; n++)
                {
                    orgList.Add(routePath[n]);
                }

                // Seed IslandSize with this cell alone; the cells it leaves in routePath form the
                // region scanned next.
                routePath.Clear();
                routePath.Add(new Point(j, i));
                turnOver = 0;
                IslandSize(new Point(j, i));
                // count adds one per numbered cell touching a region side, so a number beside two
                // region cells counts twice, and ii, jj keep the last one seen. If a region cell
                // itself holds a number, the scan stops at once with count 1 and that cell as the
                // number.
                for (int k = 0; k < routePath.Count; k++)
                {
                    col = routePath[k].X;
                    row = routePath[k].Y;
                    if (!currentData[col, row].Equals(string.Empty))
                    {
                        ii = col;
                        jj = row;
                        count = 1;
                        break;
                    }
                    if (col > 0 && !currentData[col - 1, row].Equals(string.Empty))
                    {
                        count++;
                        ii = col - 1;
                        jj = row;
                    }
                    if (col < gridDimensionX - 1 && !currentData[col + 1, row].Equals(string.Empty))
                    {
                        count++;
                        ii = col + 1;
                        jj = row;
                    }
                    if (row > 0 && !currentData[col, row - 1].Equals(string.Empty))
                    {
                        count++;
                        ii = col;
                        jj = row - 1;
                    }
                    if (row < gridDimensionY - 1 && !currentData[col, row + 1].Equals(string.Empty))
                    {
                        count++;
                        ii = col;
                        jj = row + 1;
                    }
                }
                // Exactly one number touches the region. The number's own region is grown by
                // IslandSize from the number and copied into calList. orgPoint records the
                // starting cell, both for the probes below and for ExtendUnHide.
                if(count == 1)
                {
                    int value = int.Parse(currentData[ii, jj]);
                    int savedHide = isHide[ii, jj];
                    // The number's own isHide is forced to 0 during the probes and put back to
                    // savedHide after the loop, whichever way the loop ends.
                    isHide[ii, jj] = 0;

                    routePath.Clear();
                    routePath.Add(new Point(ii, jj));
                    turnOver = 0;
                    IslandSize(new Point(ii, jj));
                    orgPoint = new Point(j, i);

                    List<Point> calList = new List<Point>();
                    for (int n = 0; n < routePath.Count; n++)
                    {
                        calList.Add(routePath[n]);
                    }
                    // Each empty -1 cell that borders the number's region and lies outside it is
                    // set to 0, one at a time. IslandSize is then rerun from orgPoint and the cell
                    // is set back to -1. If the region reached from orgPoint now has more cells
                    // than the number's value, the direction is refused with 0; for example, value
                    // 4 with a probe that yields 5 cells refuses.
                    for (int k = 0; k < calList.Count; k++)
                    {
                        col = calList[k].X;
                        row = calList[k].Y;
                        if (col > 0 && isHide[col - 1, row] == -1 && calList.IndexOf(new Point(col - 1, row)) == -1 && currentData[col - 1, row].Equals(string.Empty))
                        {
                            routePath.Clear();
                            turnOver = 0;
                            isHide[col - 1, row] = 0;

                            routePath.Add(orgPoint);
                            IslandSize(orgPoint);

                            isHide[col - 1, row] = -1;
                            if (routePath.Count > value)
                            {
                                dir = 0;
                            }
                        }
                        if (col < gridDimensionX - 1 && isHide[col + 1, row] == -1 && calList.IndexOf(new Point(col + 1, row)) == -1 && currentData[col + 1, row].Equals(string.Empty))
                        {
                            routePath.Clear();
                            turnOver = 0;
                            isHide[col + 1, row] = 0;

                            routePath.Add(orgPoint);
                            IslandSize(orgPoint);

                            isHide[col + 1, row] = -1;
                            if (routePath.Count > value)
                            {
                                dir = 0;
                            }
                        }
                        if (row > 0 && isHide[col, row - 1] == -1 && calList.IndexOf(new Point(col, row - 1)) == -1 && currentData[col, row - 1].Equals(string.Empty))
                        {
                            routePath.Clear();
                            turnOver = 0;
                            isHide[col, row - 1] = 0;

                            routePath.Add(orgPoint);
                            IslandSize(orgPoint);

                            isHide[col, row - 1] = -1;
                            if (routePath.Count > value)
                            {
                                dir = 0;
                            }
                        }
                        if (row < gridDimensionY - 1 && isHide[col, row + 1] == -1 && calList.IndexOf(new Point(col, row + 1)) == -1 && currentData[col, row + 1].Equals(string.Empty))
                        {
                            routePath.Clear();
                            turnOver = 0;
                            isHide[col, row + 1] = 0;

                            routePath.Add(orgPoint);
                            IslandSize(orgPoint);

                            isHide[col, row + 1] = -1;
                            if (routePath.Count > value)
                            {
                                dir = 0; 
                            }
                        }
                        // Stop at the first refusal, since no later probe sets dir back above 0.
                        if (dir == 0)
                        {
                            break;
                        }
                    }
                    isHide[ii, jj] = savedHide;
                }
                // Only a single touching number, or none, can keep the direction; two or more
                // touches, or a refusal above, give 0.
                if (count < 2 && dir > 0)
                {
                    // With one number, routePath holds the result of the last IslandSize call and
                    // must have fewer cells than the value minus one. For example, value 5 allows
                    // at most 3 cells and 4 cells give 0.
                    if (count == 0 || (count == 1 && routePath.Count < int.Parse(currentData[ii, jj]) - 1))
                    {
                        // The cell one step further in the chosen direction is checked: being off
                        // the grid, or lying outside routePath with isHide other than -1, gives 0.
                        switch (dir)
                        {
                            case 1:
                                if (j == gridDimensionX - 1 || (j < gridDimensionX - 1 && routePath.IndexOf(new Point(j + 1, i)) == -1 && isHide[j + 1, i] != -1))
                                {
                                    dir = 0;
                                }
                                break;
                            case 2:
                                if (j == 0 || (j > 0 && routePath.IndexOf(new Point(j - 1, i)) == -1 && isHide[j - 1, i] != -1))
                                {
                                    dir = 0;
                                }
                                break;
                            case 3:
                                if (i == gridDimensionY - 1 || (i < gridDimensionY - 1 && routePath.IndexOf(new Point(j, i + 1)) == -1 && isHide[j, i + 1] != -1))
                                {
                                    dir = 0;
                                }
                                break;
                            case 4:
                                if (i == 0 || (i > 0 && routePath.IndexOf(new Point(j, i - 1)) == -1 && isHide[j, i - 1] != -1))
                                {
                                    dir = 0;
                                }
                                break;
                        }
                    }
                    else
                    {
                        dir = 0;
                    }
                }
                else
                {
                    dir = 0;
                }
                // Put the caller's routePath back from the copy.
                routePath.Clear();
                for (int n = 0; n < orgList.Count; n++)
                {
                    routePath.Add(orgList[n]);
                }
                orgList.Clear();
            }
            return dir;
        }
        
        /// <summary>
        /// Walks from (col,row) along cells that HybridLocked gives a single opening, collecting
        /// them in unHide, then checks the region grown from orgPoint. On success it returns {x, y,
        /// code} for each empty -1 neighbour of that region other than orgPoint, with code 700,
        /// 701, 702 or 703 for a left, right, upper or lower neighbour. On failure it returns an
        /// empty list and sets the walked cells to -1, and routePath is restored either way.
        /// </summary>
        private List<int[]> ExtendUnHide(int col, int row, int value)
        {
            int jj, ii;
            List<Point> orgList = new List<Point>();
            for (int n = 0; n < routePath.Count; n++)
            {
                orgList.Add(routePath[n]);
            }
            List<Point> unHide = new List<Point>();
            List<int[]> locList = new List<int[]>();
            // Each pass sets the current cell's isHide to 0 for the IsHideBlockClosed call and
            // stops if it returns true. HybridLocked must then give 1 to 4, and one step is taken
            // that way. The walk stops on leaving the grid or reaching a cell whose isHide is not
            // -1, or when a pass adds no new cell to unHide, which ends a walk that turns back on
            // itself.
            do
            {
                // jj holds unHide's size before this pass for the loop condition; later it is
                // reused as a row index.
                jj = unHide.Count;
                isHide[col, row] = 0;
                bool res = IsHideBlockClosed(0, 0, col,row);
                isHide[col, row] = -1;
                if (res)
                {
                    break;
                }
                int dir = HybridLocked(col, row);
                if(dir <= 0)
                {
                    break;
                }
                if (unHide.IndexOf(new Point(col, row)) == -1)
                {
                    unHide.Add(new Point(col, row));
                }
                if (dir == 1)
                {
                    col++;
                }
                else if(dir == 2)
                {
                    col--;
                }
                else if (dir == 3)
                {
                    row++;
                }
                else if(dir == 4)
                {
                    row--;
                }
                if (col < 0 || col > gridDimensionX - 1 || row < 0 || row > gridDimensionY - 1 || isHide[col,row] != -1)
                {
                    break;
                }
                if (unHide.IndexOf(new Point(col, row)) == -1)
                {
                    unHide.Add(new Point(col, row));
                }
            }
            while(jj != unHide.Count);
            
            // The walk is judged by the region IslandSize grows from orgPoint, the start cell last
            // assigned in CanExtendUnHide.
            if (unHide.Count > 0)
            {
                bool skip = false;
                routePath.Clear();
                routePath.Add(orgPoint);
                turnOver = 0;
                IslandSize(orgPoint);
                List<Point> calList = new List<Point>();
                for (int n = 0; n < routePath.Count; n++)
                {
                    calList.Add(routePath[n]);
                }
                // Only a region of exactly value cells is examined; any other size rejects the
                // walk at the end.
                if (calList.Count == value)
                {
                    for (int n = 0; n < calList.Count; n++)
                    {
                        ii = calList[n].X;
                        jj = calList[n].Y;
                        // Any region cell for which IsHideBlockClosed(1, 0, ...) is true rejects
                        // the walk.
                        if (IsHideBlockClosed(1, 0, ii, jj))
                        {
                            skip = true;
                            break;
                        }
                        // For each side that is not orgPoint, a numbered neighbour rejects the
                        // walk, and an empty -1 neighbour is added to locList after an optional
                        // check further out.
                        if (ii > 0)
                        {
                            if (orgPoint.X != ii - 1 || orgPoint.Y != jj)
                            {
                                if (!currentData[ii - 1, jj].Equals(string.Empty))
                                {
                                    skip = true;
                                    break;
                                }
                                else if (isHide[ii - 1, jj] == -1)
                                {
                                    // When the cell two steps out exists and its isHide is not 1,
                                    // the neighbour is set to 1 for a moment. GetRoutePath then
                                    // runs from the far cell with routePath seeded by orgPoint,
                                    // and the walk is rejected if the path's numbers add up to
                                    // more than its cell count. Example: 4 cells holding a 3 and a
                                    // 2 sum to 5, which is more than 4.
                                    if (ii > 1)
                                    {
                                        if (isHide[ii - 2, jj] != 1)
                                        {
                                            isHide[ii - 1, jj] = 1;

                                            routePath.Clear();
                                            routePath.Add(orgPoint);
                                            turnOver = 0;
                                            GetRoutePath(new Point(ii - 2, jj), false);

                                            isHide[ii - 1, jj] = -1;

                                            int numSum = 0;
                                            for (int n1 = 0; n1 < routePath.Count; n1++)
                                            {
                                                if (!currentData[routePath[n1].X, routePath[n1].Y].Equals(string.Empty))
                                                {
                                                    numSum += int.Parse(currentData[routePath[n1].X, routePath[n1].Y]);
                                                }
                                            }
                                            if (numSum > routePath.Count)
                                            {
                                                skip = true;
                                                break;
                                            }
                                        }
                                    }

                                    // A neighbour bordering several region cells is added once for
                                    // each such cell.
                                    locList.Add(new int[] {ii - 1, jj, 700});
                                }
                            }
                        }
                        // Same test for the right neighbour, recorded with 701.
                        if (ii < gridDimensionX - 1)
                        {
                            if (orgPoint.X != ii + 1 || orgPoint.Y != jj)
                            {
                                if (!currentData[ii + 1, jj].Equals(string.Empty))
                                {
                                    skip = true;
                                    break;
                                }
                                else if (isHide[ii + 1, jj] == -1)
                                {
                                    if (ii < gridDimensionX - 2)
                                    {
                                        if (isHide[ii + 2, jj] != 1)
                                        {
                                            isHide[ii + 1, jj] = 1;

                                            routePath.Clear();
                                            routePath.Add(orgPoint);
                                            turnOver = 0;
                                            GetRoutePath(new Point(ii + 2, jj), false);

                                            isHide[ii + 1, jj] = -1;

                                            int numSum = 0;
                                            for (int n1 = 0; n1 < routePath.Count; n1++)
                                            {
                                                if (!currentData[routePath[n1].X, routePath[n1].Y].Equals(string.Empty))
                                                {
                                                    numSum += int.Parse(currentData[routePath[n1].X, routePath[n1].Y]);
                                                }
                                            }
                                            if (numSum > routePath.Count)
                                            {
                                                skip = true;
                                                break;
                                            }
                                        }
                                    }
                                    locList.Add(new int[] {ii + 1, jj, 701});
                                }
                            }
                        }
                        // Same test for the neighbour above, recorded with 702.
                        if (jj > 0)
                        {
                            if (orgPoint.X != ii || orgPoint.Y != jj - 1)
                            {
                                if (!currentData[ii, jj - 1].Equals(string.Empty))
                                {
                                    skip = true;
                                    break;
                                }
                                else if (isHide[ii, jj - 1] == -1)
                                {
                                    if (jj > 1)
                                    {
                                        if (isHide[ii, jj - 2] != 1)
                                        {
                                            isHide[ii, jj - 1] = 1;

                                            routePath.Clear();
                                            routePath.Add(orgPoint);
                                            turnOver = 0;
                                            GetRoutePath(new Point(ii, jj - 2), false);

                                            isHide[ii, jj - 1] = -1;

                                            int numSum = 0;
                                            for (int n1 = 0; n1 < routePath.Count; n1++)
                                            {
                                                if (!currentData[routePath[n1].X, routePath[n1].Y].Equals(string.Empty))
                                                {
                                                    numSum += int.Parse(currentData[routePath[n1].X, routePath[n1].Y]);
                                                }
                                            }
                                            if (numSum > routePath.Count)
                                            {
                                                skip = true;
                                                break;
                                            }
                                        }
                                    }
                                    locList.Add(new int[] {ii, jj - 1, 702});
                                }
                            }
                        }
                        // Same test for the neighbour below, recorded with 703.
                        if (jj < gridDimensionY - 1)
                        {
                            if (orgPoint.X != ii || orgPoint.Y != jj + 1)
                            {
                                if (!currentData[ii, jj + 1].Equals(string.Empty))
                                {
                                    skip = true;
                                    break;
                                }
                                else if (isHide[ii, jj + 1] == -1)
                                {
                                    if (jj < gridDimensionY - 2)
                                    {
                                        if (isHide[ii, jj + 2] != 1)
                                        {
                                            isHide[ii, jj + 1] = 1;

                                            routePath.Clear();
                                            routePath.Add(orgPoint);
                                            turnOver = 0;
                                            GetRoutePath(new Point(ii, jj + 2), false);

                                            isHide[ii, jj + 1] = -1;

                                            int numSum = 0;
                                            for (int n1 = 0; n1 < routePath.Count; n1++)
                                            {
                                                if (!currentData[routePath[n1].X, routePath[n1].Y].Equals(string.Empty))
                                                {
                                                    numSum += int.Parse(currentData[routePath[n1].X, routePath[n1].Y]);
                                                }
                                            }
                                            if (numSum > routePath.Count)
                                            {
                                                skip = true;
                                                break;
                                            }
                                        }
                                    }
                                    locList.Add(new int[] {ii, jj + 1, 703});
                                }
                            }
                        }
                    }
                }
                // On rejection every walked cell gets isHide -1 and the list is emptied, so the
                // caller receives no locations.
                if (calList.Count != value || skip == true)
                {
                    for (int n = 0; n < unHide.Count; n++)
                    {
                        isHide[unHide[n].X, unHide[n].Y] = -1;
                    }
                    locList.Clear();
                }
                calList.Clear();
                unHide.Clear();
            }
            // routePath is rebuilt from the copy taken on entry.
            routePath.Clear();
            for (int n = 0; n < orgList.Count; n++)
            {
                routePath.Add(orgList[n]);
            }
            orgList.Clear();
            return locList;
        }

        /// <summary>
        /// 数字が繋がっているかどうか
        /// </summary>
        private bool CellShare(int col, int row, int col1, int row1)
        {
            // Returns true as soon as any numbered cell other than (col1,row1) can reach
            // (col,row), counting both end cells: the Manhattan distance plus one must not exceed
            // the number. Empty cells are skipped. Example: a 3 at (2,2) and (col,row) = (3,3)
            // give 1 + 1 + 1 = 3, which is not more than 3, so the answer is true.
            bool skip = false;
            for (int j1 = 0; j1 < gridDimensionY; j1++)
            {
                for (int i1 = 0; i1 < gridDimensionX; i1++)
                {
                    if (i1 == col1 && j1 == row1)
                    {
                        continue;
                    }
                    if (currentData[i1, j1].Equals(string.Empty))
                    {
                        continue;
                    }
                    int val = int.Parse(currentData[i1, j1]);
                    int dist = Math.Abs(i1 - col) + Math.Abs(j1 - row) + 1;
                    if (dist <= val)
                    {
                        skip = true;
                        break;
                    }
                }
                // The flag also breaks the outer loop once a match is found.
                if (skip)
                {
                    break;
                }
            }
            return skip;
        }

        /// <summary>
        /// 他の数字の領域内にあるかどうか
        /// </summary>
        private bool WithinTerritory(int col, int row, int col1, int row1)
        {
            // (col1,row1) must be in routePath, and its currentData must hold a number because
            // int.Parse throws on empty text.
            if (routePath.IndexOf(new Point(col1, row1)) == -1)
            {
                return false;
            }
            int value = int.Parse(currentData[col1, row1]);
            // Quick reject by distance, counting both ends: a 3 cannot reach a cell at Manhattan
            // distance 3, since 3 + 1 is more than 3.
            int dist = Math.Abs(col - col1) + Math.Abs(row - row1) + 1;
            if (dist > value)
            {
                return false;
            }
            bool res = false;
            List<Point> orgList = new List<Point>();
            for (int n = 0; n < routePath.Count; n++)
            {
                orgList.Add(routePath[n]);
            }
            // Greedy walk from the number toward (col,row) over routePath cells, never revisiting
            // a cell. Each pass first steps toward the target column, then toward the target row,
            // and only if neither moved steps horizontally away; in the target column either side
            // is tried. At most routePath's size plus one passes run, and the loop breaks on
            // reaching the target.
            List<Point> walked = new List<Point>();
            Point paPoint = new Point(col1, row1);
            walked.Add(paPoint);
            int temp = 0;
            do
            {
                int prevCount = walked.Count;
                if (paPoint.X == col)
                {
                    if (paPoint.Y == row)
                    {
                        break;
                    }
                    else if (paPoint.Y < row)
                    {
                        if (orgList.IndexOf(new Point(paPoint.X, paPoint.Y + 1)) != -1)
                        {
                            if (walked.IndexOf(new Point(paPoint.X, paPoint.Y + 1)) == -1)
                            {
                                paPoint = new Point(paPoint.X, paPoint.Y + 1);
                                walked.Add(paPoint);
                                if (paPoint.Equals(new Point(col,row)))
                                {
                                    break;
                                }
                            }
                        }
                    }
                    else if (paPoint.Y > row)
                    {
                        if (orgList.IndexOf(new Point(paPoint.X, paPoint.Y - 1)) != -1)
                        {
                            if (walked.IndexOf(new Point(paPoint.X, paPoint.Y - 1)) == -1)
                            {
                                paPoint = new Point(paPoint.X, paPoint.Y - 1);
                                walked.Add(paPoint);
                                if (paPoint.Equals(new Point(col,row)))
                                {
                                    break;
                                }
                            }
                        }
                    }
                    if (prevCount == walked.Count)
                    {
                        if (orgList.IndexOf(new Point(paPoint.X + 1, paPoint.Y)) != -1)
                        {
                            if (walked.IndexOf(new Point(paPoint.X + 1, paPoint.Y)) == -1)
                            {
                                paPoint = new Point(paPoint.X + 1, paPoint.Y);
                                walked.Add(paPoint);
                                if (paPoint.Equals(new Point(col, row)))
                                {
                                    break;
                                }
                            }
                        }
                        if (orgList.IndexOf(new Point(paPoint.X - 1, paPoint.Y)) != -1)
                        {
                            if (walked.IndexOf(new Point(paPoint.X - 1, paPoint.Y)) == -1)
                            {
                                paPoint = new Point(paPoint.X - 1, paPoint.Y);
                                walked.Add(paPoint);
                                if (paPoint.Equals(new Point(col, row)))
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
                else if (paPoint.X < col)
                {
                    if (orgList.IndexOf(new Point(paPoint.X + 1, paPoint.Y)) != -1)
                    {
                        if (walked.IndexOf(new Point(paPoint.X + 1, paPoint.Y)) == -1)
                        {
                            paPoint = new Point(paPoint.X + 1, paPoint.Y);
                            walked.Add(paPoint);
                            if (paPoint.Equals(new Point(col, row)))
                            {
                                break;
                            }
                        }
                    }
                    if (paPoint.Y < row)
                    {
                        if (orgList.IndexOf(new Point(paPoint.X, paPoint.Y + 1)) != -1)
                        {
                            if (walked.IndexOf(new Point(paPoint.X, paPoint.Y + 1)) == -1)
                            {
                                paPoint = new Point(paPoint.X, paPoint.Y + 1);
                                walked.Add(paPoint);
                                if (paPoint.Equals(new Point(col, row)))
                                {
                                    break;
                                }
                            }
                        }
                    }
                    else if (paPoint.Y > row)
                    {
                        if (orgList.IndexOf(new Point(paPoint.X, paPoint.Y - 1)) != -1)
                        {
                            if (walked.IndexOf(new Point(paPoint.X, paPoint.Y - 1)) == -1)
                            {
                                paPoint = new Point(paPoint.X, paPoint.Y - 1);
                                walked.Add(paPoint);
                                if (paPoint.Equals(new Point(col, row)))
                                {
                                    break;
                                }
                            }
                        }
                    }
                    if (prevCount == walked.Count)
                    {
                        if (orgList.IndexOf(new Point(paPoint.X - 1, paPoint.Y)) != -1)
                        {
                            if (walked.IndexOf(new Point(paPoint.X - 1, paPoint.Y)) == -1)
                            {
                                paPoint = new Point(paPoint.X - 1, paPoint.Y);
                                walked.Add(paPoint);
                                if (paPoint.Equals(new Point(col, row)))
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
                else if (paPoint.X > col)
                {
                    if (orgList.IndexOf(new Point(paPoint.X - 1, paPoint.Y)) != -1)
                    {
                        if (walked.IndexOf(new Point(paPoint.X - 1, paPoint.Y)) == -1)
                        {
                            paPoint = new Point(paPoint.X - 1, paPoint.Y);
                            walked.Add(paPoint);
                            if (paPoint.Equals(new Point(col, row)))
                            {
                                break;
                            }
                        }
                    }
                    if (paPoint.Y < row)
                    {
                        if (orgList.IndexOf(new Point(paPoint.X, paPoint.Y + 1)) != -1)
                        {
                            if (walked.IndexOf(new Point(paPoint.X, paPoint.Y + 1)) == -1)
                            {
                                paPoint = new Point(paPoint.X, paPoint.Y + 1);
                                walked.Add(paPoint);
                                if (paPoint.Equals(new Point(col, row)))
                                {
                                    break;
                                }
                            }
                        }
                    }
                    else if (paPoint.Y > row)
                    {
                        if (orgList.IndexOf(new Point(paPoint.X, paPoint.Y - 1)) != -1)
                        {
                            if (walked.IndexOf(new Point(paPoint.X, paPoint.Y - 1)) == -1)
                            {
                                paPoint = new Point(paPoint.X, paPoint.Y - 1);
                                walked.Add(paPoint);
                                if (paPoint.Equals(new Point(col, row)))
                                {
                                    break;
                                }
                            }
                        }
                    }
                    if (prevCount == walked.Count)
                    {
                        if (orgList.IndexOf(new Point(paPoint.X + 1, paPoint.Y)) != -1)
                        {
                            if (walked.IndexOf(new Point(paPoint.X + 1, paPoint.Y)) == -1)
                            {
                                paPoint = new Point(paPoint.X + 1, paPoint.Y);
                                walked.Add(paPoint);
                                if (paPoint.Equals(new Point(col, row)))
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
                temp++;
            } while (temp <= orgList.Count);
            // The answer rests only on how many cells were walked, whether or not the walk reached
            // the target. Example: a 4 at (1,1), target (2,2) and (2,1) in routePath walk (1,1),
            // (2,1), (2,2), which is 3 cells, at most 4, so true.
            if(walked.Count <= value)
            {
                res = true;
            }
            // routePath is not changed above, but it is refilled from the copy all the same.
            routePath.Clear();
            for (int n = 0; n < orgList.Count; n++)
            {
                routePath.Add(orgList[n]);
            }
            return res;
        }

        /// <summary>
        /// 表示データ、表示状態のクリア
        /// </summary>
        private void ClearTableModification()
        {
            // Resets display and working state but keeps the cell texts. skipSolve is emptied,
            // each grid text box returns to a transparent background and black text, and the
            // rotate, undo and redo flags are cleared. isHide and orgHide are set to -1 over the
            // whole maxDim square, not only the used grid, while orgHide0 and orgHide00 are left
            // as they are.
            skipSolve.Clear();
            for (int j = 0; j < gridDimensionY; j++)
            {
                for (int i = 0; i < gridDimensionX; i++)
                {
                    // Text boxes are stored row by row: cell (i,j) is at i + j * gridDimensionX,
                    // so (2,1) on a 5-wide grid is box 7.
                    int seq = i + j * gridDimensionX;
                    textBox[seq].BackColor = Color.Transparent;
                    textBox[seq].ForeColor = Color.Black;
                }
            }
            for (int j = 0; j < maxDim; j++)
            {
                for (int i = 0; i < maxDim; i++)
                {
                    isHide[i, j] = -1;
                    orgHide[i, j] = -1;
                }
            }
            foreRotate = false;
            backRotate = false;
            doubleRotate = false;
            tryUndo = tryRedo = false;
        }

        /// <summary>
        /// データの表示
        /// </summary>
        public void DrawCanvas1(Graphics gr, PointF po)
        {
            // With po at the origin, only grid lines and a 2-pixel border are drawn, shifted one
            // pixel right and down. At any other origin, each cell's non-transparent background
            // and its text box text are painted first, then the lines and border at po. An
            // ArgumentException from drawing is caught and ignored, leaving whatever was already
            // drawn.
            try
            {
                if (po.Equals(PointF.Empty)) // 入力用の枠線
                {
                    for (int j = 1; j < gridDimensionY; j++)
                    {
                        // cellSize is cast to int at each use, so a fractional size is truncated
                        // in every offset.
                        gr.DrawLine(SystemPens.WindowFrame, po.X, po.Y + j * (int)cellSize + 1, po.X + (int)(gridDimensionX * cellSize) - 1, po.Y + j * (int)cellSize + 1);
                    }
                    for (int i = 1; i < gridDimensionX; i++)
                    {
                        gr.DrawLine(SystemPens.WindowFrame, po.X + i * (int)cellSize + 1, po.Y + 1, po.X + i * (int)cellSize + 1, po.Y + (int)(gridDimensionY * cellSize));
                    }
                    using (Pen pen = new Pen(SystemColors.WindowText, 2)) gr.DrawRectangle(pen, new Rectangle((int)po.X + 1, (int)po.Y + 1, (int)cellSize * gridDimensionX, (int)cellSize * gridDimensionY));
                }
                else
                {
                    for (int j = 0; j < gridDimensionY; j++)
                    {
                        for (int i = 0; i < gridDimensionX; i++)
                        {
                            int seq = i + j * gridDimensionX;
                            // Text is centred using the measured size of currentData's string,
                            // although the text drawn is the text box's. With cellSize 30 and a
                            // 10-pixel-wide string, x is the cell's left edge plus (30 - 10) / 2 +
                            // 1 = 11.
                            SizeF boxSize = gr.MeasureString(currentData[i, j], textBox[0].Font);
                            if (!textBox[seq].BackColor.Equals(Color.Transparent))
                            {
                                using (SolidBrush brush = new SolidBrush(textBox[seq].BackColor)) gr.FillRectangle(brush, (int)po.X + i * (int)cellSize, (int)po.Y + j * (int)cellSize, (int)cellSize, (int)cellSize);
                            }
                            using (SolidBrush brush = new SolidBrush(textBox[seq].ForeColor)) gr.DrawString(textBox[seq].Text, textBox[0].Font, brush, new PointF(po.X + i * (int)cellSize + ((int)cellSize - boxSize.Width) / 2 + 1, po.Y + j * (int)cellSize + ((int)cellSize - boxSize.Height) / 2 + 3));
                        }
                    }
                    for (int j = 1; j < gridDimensionY; j++)
                    {
                        gr.DrawLine(SystemPens.WindowFrame, po.X, po.Y + j * (int)cellSize, po.X + (int)(gridDimensionX * cellSize), po.Y + j * (int)cellSize);
                    }
                    for (int i = 1; i < gridDimensionX; i++)
                    {
                        gr.DrawLine(SystemPens.WindowFrame, po.X + i * (int)cellSize, po.Y, po.X + i * (int)cellSize, po.Y + (int)(gridDimensionY * cellSize));
                    }
                    using (Pen pen = new Pen(SystemColors.WindowText, 2)) gr.DrawRectangle(pen, new Rectangle((int)po.X, (int)po.Y, (int)cellSize * gridDimensionX, (int)cellSize * gridDimensionY));
                }
            }
            catch (ArgumentException) { }
            // A page's Graphics belongs to the print controller, which still ends the page with it.
            if (po.Equals(PointF.Empty))
            {
                // Callers that pass the origin must not use gr after this call.
                gr.Dispose();
            }
        }

        /// <summary>
        /// データの初期化と表示
        /// </summary>
        private void ResetNumberTable()
        {
            // Prepares an empty board: the flags and currentIndex are reset, and every grid text
            // box is emptied and given a new bold font of fontSize points. Over the whole maxDim
            // square, currentData is emptied and isHide and all three orgHide arrays are set to
            // -1.
            saveData = true;
            quitSolve = false;
            currentIndex = 0;
            // A single Font object is shared by every text box.
            Font fo = new Font("MS UI Gothic", (float)fontSize, FontStyle.Bold, GraphicsUnit.Point, ((byte)(128)));
            for (int j = 0; j < gridDimensionY; j++)
            {
                for (int i = 0; i < gridDimensionX; i++)
                {
                    textBox[i + j * gridDimensionX].Text = "";
                    textBox[i + j * gridDimensionX].Font = fo;
                }
            }
            for (int j = 0; j < maxDim; j++)
            {
                for (int i = 0; i < maxDim; i++)
                {
                    currentData[i, j] = string.Empty;
                    isHide[i, j] = orgHide[i, j] = orgHide0[i, j] = orgHide00[i, j] = -1;
                }
            }
            // buttonEnabled is rebuilt with indices 0, 1, 2 and 10, the last only when button has
            // that many entries, before EnableButtons runs. Buttons 1 and 2 get their caption set
            // back when it equals the listed text; these checks sit inside the loop but have the
            // same effect on each pass.
            buttonEnabled.Clear();//コントロールの設定
            for (int i = 0; i < button.Length; i++)
            {
                if (i < 3 || i == 10)
                {
                    buttonEnabled.Add(i);
                }
                if (button[1].Text.Equals("出題完了(&M)"))
                {
                    button[1].Text = "入力出題(&M)";
                }
                if (button[2].Text.Equals("出題完了(&P)"))
                {
                    button[2].Text = "パターン出題(&P)";
                }
            }
            EnableButtons();
            保存ToolStripMenuItem.Enabled = false;
            // Tool strip buttons 1 and 6 are disabled and all others enabled; the save menu item
            // is disabled just above.
            for (int j = 0; j < toolStripButton.Length; j++)
            {
                if (j == 1 || j == 6)
                {
                    toolStripButton[j].Enabled = false;
                }
                else
                {
                    toolStripButton[j].Enabled = true;
                }
            }
            // Both status labels, 2 and 1, are cleared.
            SetStatusLabel(2, ""); SetStatusLabel(1, "");
        }
    }
}
