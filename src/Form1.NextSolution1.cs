using System;
using System.Collections.Generic;
using System.Drawing;

namespace Canal
{
    public partial class Form1
    {
        /// <summary>
        /// Applies the one deduction rule picked by flags (0 to 20) and returns the cells it
        /// decided must be water; any other flags value returns an empty list. Cells that must be
        /// land are not returned: they are appended to the routeData field. routePath, lstNext and
        /// isHide serve as scratch. In this method isHide is -1 for an undecided cell, 0 for land
        /// and 1 for water. Trials set a cell to 0 before measuring an island, or to 1 before
        /// measuring a channel, and then write the saved value back.
        /// </summary>
        private List<int[]> NextSolution1(int flags)
        {
            bool bNext = false;
            // Entries are {x, y, tag}. Each branch writes its own constant, or a constant plus a
            // small offset, in the tag slot, so entries from different branches can be told apart.
            // Flag 20 writes {x, y} only, with no tag.
            List<int[]> lstNext = new List<int[]>();
            List<int[]> lstHide = new List<int[]>();
            List<int[]> lstUnHide = new List<int[]>();

            int x, y;
            bool bLocked;
            int orgX, orgY, blockOffset, y6;

            if (flags == 0)
            {
                #region NextSolution 0
                for (orgY = 0; orgY < gridDimensionY; orgY++)
                {
                    for (orgX = 0; orgX < gridDimensionX; orgX++)
                    {
                        // currentIndex is a row-major cursor shared across calls (x + y *
                        // gridDimensionX; with 8 columns, cell (3,2) is 19). Cells at or before it
                        // are skipped, and it moves onto each cell examined. A call that stops on
                        // a finding leaves the cursor on that cell, so the next call resumes with
                        // the following cell. Nothing in this method moves it back, and every
                        // branch repeats this pattern.
                        if (currentIndex >= orgX + orgY * gridDimensionX)
                            continue;

                        currentIndex = orgX + orgY * gridDimensionX;

                        // The empty test must come before the parse, because int.Parse throws on
                        // an empty string. Every parse in this method is guarded the same way
                        // through && short-circuiting.
                        if (!currentData[orgX, orgY].Equals(string.Empty))
                        {
                            int intValue = int.Parse(currentData[orgX, orgY]);
                            if (intValue == 3 || intValue == 4)
                            {
                                // routeData is cleared before every trial, which also drops land
                                // cells left in it from earlier work. The result is read back from
                                // routeData.
                                routeData.Clear();
                                IslandCloseToCanal(orgX, orgY, intValue);
                                // The rule fires only when exactly intValue cells came back. Those
                                // cells stay in routeData as the land result and are copied into
                                // routePath before CanalAroundIsland is called, as at every
                                // CanalAroundIsland call in this method.
                                if (routeData.Count == intValue)
                                {
                                    routePath.Clear();
                                    for (int i = 0; i < routeData.Count; i++)
                                        routePath.Add(new Point(routeData[i][0], routeData[i][1]));
                                    if (routePath.Count == intValue)
                                    {
                                        // lstHide is replaced, not appended to, and the scan stops
                                        // at the first island found.
                                        lstHide = CanalAroundIsland();
                                        bNext = true;
                                        break;
                                    }
                                }
                            }
                        }
                        
                        // skipNext is checked between cells so the scan can be ended from outside;
                        // the cursor then stays on the last cell examined.
                        if (bNext || skipNext)
                            break;
                    }

                    if (bNext || skipNext)
                        break;
                }
                #endregion
            }
            else if (flags == 1)
            {
                #region NextSolution 1
                for (orgY = 0; orgY < gridDimensionY; orgY++)
                {
                    for (orgX = 0; orgX < gridDimensionX; orgX++)
                    {
                        if (currentIndex >= orgX + orgY * gridDimensionX)
                            continue;

                        currentIndex = orgX + orgY * gridDimensionX;

                        if (!currentData[orgX, orgY].Equals(string.Empty))
                        {
                            if (orgY > 1)
                            {
                                // Diagonal pair toward the upper left: this number and a number
                                // other than 1 two steps away diagonally, with the empty cell
                                // between them. If that middle cell and the rest of the 3 by 3
                                // square spanned by the pair are all undecided, the middle cell
                                // becomes water. orgX > 1 and orgY > 1 keep every -2 index on the
                                // grid.
                                if (orgX > 1 && !currentData[orgX - 2, orgY - 2].Equals(string.Empty) &&
                                    int.Parse(currentData[orgX - 2, orgY - 2]) != 1 && currentData[orgX - 1, orgY - 1].Equals(string.Empty) &&
                                    isHide[orgX - 1, orgY] == -1 && isHide[orgX - 1, orgY - 2] == -1 && isHide[orgX - 2, orgY - 1] == -1 &&
                                    isHide[orgX, orgY - 1] == -1 && isHide[orgX - 1, orgY - 1] == -1 && isHide[orgX - 2, orgY] == -1 &&
                                    isHide[orgX, orgY - 2] == -1)
                                {
                                    // There is no stop on a finding, so every pair on the rest of
                                    // the grid is collected in one call. A pair whose two values
                                    // are both other than 1 is met again from its other number, so
                                    // its middle cell can appear twice under different tags.
                                    lstHide.Add(new int[] { orgX - 1, orgY - 1, 1712 });
                                }

                                // The same test toward the upper right; orgX < gridDimensionX - 2
                                // keeps orgX + 2 on the grid.
                                if (orgX < gridDimensionX - 2 && !currentData[orgX + 2, orgY - 2].Equals(string.Empty) &&
                                    int.Parse(currentData[orgX + 2, orgY - 2]) != 1 && currentData[orgX + 1, orgY - 1].Equals(string.Empty) &&
                                    isHide[orgX, orgY - 1] == -1 && isHide[orgX + 2, orgY - 1] == -1 && isHide[orgX + 1, orgY] == -1 &&
                                    isHide[orgX + 1, orgY - 1] == -1 && isHide[orgX + 1, orgY - 2] == -1 && isHide[orgX, orgY - 2] == -1 &&
                                    isHide[orgX + 2, orgY] == -1)
                                {
                                    lstHide.Add(new int[] { orgX + 1, orgY - 1, 1713 });
                                }
                            }

                            if (orgY < gridDimensionY - 2)
                            {
                                // Toward the lower left; orgY < gridDimensionY - 2 keeps orgY + 2
                                // on the grid.
                                if (orgX > 1 && !currentData[orgX - 2, orgY + 2].Equals(string.Empty) &&
                                    int.Parse(currentData[orgX - 2, orgY + 2]) != 1 && currentData[orgX - 1, orgY + 1].Equals(string.Empty) &&
                                    isHide[orgX, orgY + 1] == -1 && isHide[orgX - 1, orgY] == -1 && isHide[orgX - 1, orgY + 1] == -1 &&
                                    isHide[orgX - 2, orgY + 1] == -1 && isHide[orgX - 1, orgY + 2] == -1 && isHide[orgX, orgY + 2] == -1 &&
                                    isHide[orgX - 2, orgY] == -1)
                                {
                                    lstHide.Add(new int[] { orgX - 1, orgY + 1, 1714 });
                                }

                                // Toward the lower right.
                                if (orgX < gridDimensionX - 2 && !currentData[orgX + 2, orgY + 2].Equals(string.Empty) &&
                                    int.Parse(currentData[orgX + 2, orgY + 2]) != 1 && currentData[orgX + 1, orgY + 1].Equals(string.Empty) &&
                                    isHide[orgX + 1, orgY] == -1 && isHide[orgX + 1, orgY + 2] == -1 && isHide[orgX, orgY + 1] == -1 &&
                                    isHide[orgX + 2, orgY + 1] == -1 && isHide[orgX + 1, orgY + 1] == -1 && isHide[orgX + 2, orgY] == -1 &&
                                    isHide[orgX, orgY + 2] == -1)
                                {
                                    lstHide.Add(new int[] { orgX + 1, orgY + 1, 1715 });
                                }
                            }
                        }

                        if (skipNext)
                            break;
                    }

                    if (skipNext)
                        break;
                }
                #endregion
            }
            else if (flags == 2)
            {
                #region NextSolution 2
                // ptList collects edge cells from every corner that passes and is shared by all
                // four corners. It is emptied only when a corner fails the final size check, and
                // that Clear also drops what earlier corners added.
                List<Point> ptList = new List<Point>();

                for (orgY = 0; orgY < gridDimensionY; orgY++)
                {
                    for (orgX = 0; orgX < gridDimensionX; orgX++)
                    {
                        if (currentIndex >= orgX + orgY * gridDimensionX)
                            continue;

                        currentIndex = orgX + orgY * gridDimensionX;

                        if ((orgX == 0 && (orgY == 0 || orgY == gridDimensionY - 1)) || (orgX == gridDimensionX - 1 && (orgY == 0 || orgY == gridDimensionY - 1)))
                        {
                            if (!currentData[orgX, orgY].Equals(string.Empty))
                                continue;

                            // The corner is made undecided for the route search. Every exit below
                            // writes the saved value back, including the common one after the edge
                            // runs are collected, so no path leaves the corner changed.
                            int iSave = isHide[orgX, orgY];
                            if (isHide[orgX, orgY] != -1)
                                isHide[orgX, orgY] = -1;

                            bLocked = false;

                            int iSum = 0;
                            routePath.Clear();
                            routePath.Add(new Point(orgX, orgY));

                            // Every GetRoutePath or IslandSize call in this method follows the
                            // same order: clear routePath, seed it with the start cell, reset
                            // turnOver to 0, then call. The result is read back from routePath, so
                            // routePath.Count includes the seed cell. Changing the order breaks
                            // every count compared below.
                            turnOver = 0;
                            GetRoutePath(new Point(orgX, orgY), false);
                            // iRouteCnt is the size of the region reached from the corner. It caps
                            // iSum plus all edge cells collected, in the check after the four
                            // corner blocks.
                            int iRouteCnt = routePath.Count;

                            for (int i = 0; i < routePath.Count; i++)
                            {
                                x = routePath[i].X;
                                y = routePath[i].Y;

                                // Every numbered cell in the region is tested. The first one that
                                // rules the corner out ends the loop, so iSum only holds the
                                // values met before it.
                                if (!currentData[x, y].Equals(string.Empty))
                                {
                                    int val = int.Parse(currentData[x, y]);

                                    // A 2 exactly two steps away on both axes locks the corner.
                                    if (val == 2)
                                    {
                                        if (Math.Abs(orgX - x) == 2 && Math.Abs(orgY - y) == 2)
                                        {
                                            bLocked = true;
                                        }
                                    }
                                    else
                                    {
                                        // For any other value, count the undecided empty cells in
                                        // the box spanned by the corner and the number; the
                                        // number's own cell is not empty, so it is not counted.
                                        // Corner (0,0) and a 3 at (2,1) span a 3 by 2 box. If only
                                        // 2 of its cells qualify, cnt1 = 2 < 3 locks the corner.
                                        int minX = orgX < x ? orgX : x;
                                        // maxX is whichever of the two x values minX did not take.
                                        // When they are equal, both give the same column and the
                                        // box is one column wide.
                                        int maxX = (minX == x ? orgX : x);

                                        int minY = orgY < y ? orgY : y;
                                        int maxY = (minY == y ? orgY : y);
                                        int cnt1 = 0;

                                        for (int j = minX; j <= maxX; j++)
                                        {
                                            for (int j2 = minY; j2 <= maxY; j2++)
                                            {
                                                if (isHide[j, j2] == -1 && currentData[j, j2].Equals(string.Empty))
                                                    cnt1++;
                                            }
                                        }

                                        if (cnt1 < val)
                                        {
                                            bLocked = true;
                                        }
                                    }

                                    // Large numbers near the corner's sides also lock it. For a
                                    // corner in column 0, this is a number in column 1 above
                                    // gridDimensionX, or in column 2 above gridDimensionX + 1.
                                    // With 10 columns, an 11 in column 1 or a 12 in column 2 is
                                    // enough. The other three sides follow the same pattern with
                                    // their own width or height.
                                    if ((orgX == 0 && ((x == 1 && val > gridDimensionX) || (x == 2 && val > gridDimensionX + 1))) ||
                                        (orgY == 0 && ((y == 1 && val > gridDimensionY) || (y == 2 && val > gridDimensionY + 1))) ||
                                        (orgX == gridDimensionX - 1 && ((x == gridDimensionX - 2 && val > gridDimensionX) || (x == gridDimensionX - 3 && val > gridDimensionX + 1))) ||
                                        (orgY == gridDimensionY - 1 && ((y == gridDimensionY - 2 && val > gridDimensionY) || (y == gridDimensionY - 3 && val > gridDimensionY + 1))))
                                    {
                                        bLocked = true;
                                    }

                                    if (bLocked)
                                        break;

                                    iSum += val;
                                }
                            }

                            if (bLocked)
                            {
                                isHide[orgX, orgY] = iSave;
                                continue;
                            }

                            // bLocked is reused for the corner-specific checks that follow. It
                            // must start false here because the route loop left it set only when
                            // it ended early.
                            bLocked = false;

                            if (orgX == 0 && orgY == 0)
                            {
                                // Top-left guards. The corner is skipped when the cell two steps
                                // along row 0 or down column 0 is decided or numbered while the
                                // cell between is not water. It is also skipped when (2,2) is
                                // water and (2,1) and (1,2) are both empty or both numbered.
                                if (((isHide[orgX + 2, orgY] != -1 || !currentData[orgX + 2, orgY].Equals(string.Empty)) && isHide[orgX + 1, orgY] != 1) ||
                                    ((isHide[orgX, orgY + 2] != -1 || !currentData[orgX, orgY + 2].Equals(string.Empty)) && isHide[orgX, orgY + 1] != 1) ||
                                    (isHide[orgX + 2, orgY + 2] == 1 && ((currentData[orgX + 2, orgY + 1].Equals(string.Empty) && currentData[orgX + 1, orgY + 2].Equals(string.Empty)) ||
                                    (!currentData[orgX + 2, orgY + 1].Equals(string.Empty) && !currentData[orgX + 1, orgY + 2].Equals(string.Empty)))))
                                {
                                    isHide[orgX, orgY] = iSave;
                                    continue;
                                }

                                // A number at (0,i) whose value is i + 1 or more locks the corner;
                                // i + 1 is the count of cells from the corner to it, both
                                // included. A 3 at (0,2) locks it.
                                for (int i = orgY; i < gridDimensionY; i++)
                                {
                                    if (!currentData[orgX, i].Equals(string.Empty) && int.Parse(currentData[orgX, i]) >= i + 1)
                                    {
                                        bLocked = true;

                                        break;
                                    }
                                }

                                // The same test along row 0: a number at (i,0) with value i + 1 or
                                // more locks the corner.
                                for (int i = orgX; i < gridDimensionX; i++)
                                {
                                    if (!currentData[i, orgY].Equals(string.Empty) && int.Parse(currentData[i, orgY]) >= i + 1)
                                    {
                                        bLocked = true;

                                        break;
                                    }
                                }

                                // When the diagonal neighbour (1,1) holds a number, count the room
                                // it has. Each row from 1 is walked from column 1 until water, a
                                // number or IsNextNumeric stops it, and the row walk ends once (1,
                                // y + 1) holds a number. The number's own cell counts as one.
                                // Fewer cells than its value locks the corner.
                                if (!currentData[orgX + 1, orgY + 1].Equals(string.Empty))
                                {
                                    int iCnt = 0;
                                    // orgPoint is a field. It is overwritten here and passed to
                                    // every IsNextNumeric call of the walk.
                                    orgPoint = new Point(orgX + 1, orgY + 1);

                                    for (y = 1; y < gridDimensionY; y++)
                                    {
                                        if (y < gridDimensionY - 2 && !currentData[1, y + 1].Equals(string.Empty))
                                        {
                                            break;
                                        }

                                        for (x = 1; x < gridDimensionX; x++)
                                        {
                                            if (x == orgX + 1 && y == orgY + 1)
                                                iCnt++;
                                            else
                                            {
                                                if (isHide[x, y] == 1 || !currentData[x, y].Equals(string.Empty) || IsNextNumeric(x, y, orgPoint))
                                                    break;

                                                iCnt++;
                                            }
                                        }
                                    }

                                    if (iCnt < int.Parse(currentData[orgX + 1, orgY + 1]))
                                    {
                                        bLocked = true;
                                    }
                                }

                                if (bLocked)
                                {
                                    isHide[orgX, orgY] = iSave;
                                    continue;
                                }

                                // Collect the run along row 0 from the corner. It stops before a
                                // decided cell (the corner itself is exempt), or where the cell
                                // below or the next cell along holds a number.
                                for (x = orgX; x < gridDimensionX; x++)
                                {
                                    if ((x > orgX && isHide[x, orgY] != -1) ||
                                        !currentData[x, orgY + 1].Equals(string.Empty) ||
                                        (x < gridDimensionX - 1 && !currentData[x + 1, orgY].Equals(string.Empty)))
                                        break;

                                    // (0,0) is the first corner the scan meets, so ptList is still
                                    // empty here and no duplicate check is needed. The later
                                    // corners check with IndexOf because earlier corners may have
                                    // added the same edge cells.
                                    ptList.Add(new Point(x, orgY));
                                }

                                // Then down column 0, starting below the corner. Any decided cell
                                // stops this run, as do numbers beside it or ahead.
                                for (y = orgY + 1; y < gridDimensionY; y++)
                                {
                                    if (isHide[orgX, y] != -1 ||
                                        !currentData[orgX + 1, y].Equals(string.Empty) ||
                                        (y < gridDimensionY - 1 && !currentData[orgX, y + 1].Equals(string.Empty)))
                                        break;

                                    ptList.Add(new Point(orgX, y));
                                }
                            }
                            else if (orgX == gridDimensionX - 1 && orgY == 0)
                            {
                                bLocked = false;

                                if (((isHide[orgX - 2, orgY] != -1 || !currentData[orgX - 2, orgY].Equals(string.Empty)) && isHide[orgX - 1, orgY] != 1) ||
                                    ((isHide[orgX, orgY + 2] != -1 || !currentData[orgX, orgY + 2].Equals(string.Empty)) && isHide[orgX, orgY + 1] != 1) ||
                                    (isHide[orgX - 2, orgY + 2] == 1 && ((currentData[orgX - 2, orgY + 1].Equals(string.Empty) && currentData[orgX - 1, orgY + 2].Equals(string.Empty)) ||
                                    (!currentData[orgX - 2, orgY + 1].Equals(string.Empty) && !currentData[orgX - 1, orgY + 2].Equals(string.Empty)))))
                                {
                                    isHide[orgX, orgY] = iSave;
                                    continue;
                                }

                                for (int i = orgY; i < gridDimensionY; i++)
                                {
                                    if (!currentData[orgX, i].Equals(string.Empty) && int.Parse(currentData[orgX, i]) >= i + 1)
                                    {
                                        bLocked = true;

                                        break;
                                    }
                                }

                                for (int i = orgX; i >= 0; i--)
                                {
                                    if (!currentData[i, orgY].Equals(string.Empty) && int.Parse(currentData[i, orgY]) >= orgX - i + 1)
                                    {
                                        bLocked = true;

                                        break;
                                    }
                                }

                                if (!currentData[orgX - 1, orgY + 1].Equals(string.Empty))
                                {
                                    int iCnt = 0;
                                    orgPoint = new Point(orgX - 1, orgY + 1);

                                    for (y = 1; y < gridDimensionY; y++)
                                    {
                                        if (y < gridDimensionY - 2 && !currentData[gridDimensionX - 2, y + 1].Equals(string.Empty))
                                        {
                                            break;
                                        }

                                        for (x = gridDimensionX - 2; x >= 0; x--)
                                        {
                                            if (x == orgX - 1 && y == orgY + 1)
                                                iCnt++;
                                            else
                                            {
                                                if (isHide[x, y] == 1 || !currentData[x, y].Equals(string.Empty) || IsNextNumeric(x, y, orgPoint))
                                                    break;

                                                iCnt++;
                                            }
                                        }
                                    }

                                    if (iCnt < int.Parse(currentData[orgX - 1, orgY + 1]))
                                    {
                                        bLocked = true;
                                    }
                                }

                                if (bLocked)
                                {
                                    isHide[orgX, orgY] = iSave;
                                    continue;
                                }

                                for (y = orgY; y < gridDimensionY; y++)
                                {
                                    if ((y > orgY && isHide[orgX, y] != -1) ||
                                        !currentData[orgX - 1, y].Equals(string.Empty) ||
                                        (y < gridDimensionY - 1 && !currentData[orgX, y + 1].Equals(string.Empty)))
                                        break;

                                    // Point is a value type compared by X and Y, so IndexOf finds
                                    // an equal position even when it is a different instance.
                                    if (ptList.IndexOf(new Point(orgX, y)) == -1)
                                        ptList.Add(new Point(orgX, y));
                                }

                                for (x = orgX - 1; x >= 0; x--)
                                {
                                    if (isHide[x, orgY] != -1 ||
                                        !currentData[x, orgY + 1].Equals(string.Empty) ||
                                        (x > 0 && !currentData[x - 1, orgY].Equals(string.Empty)))
                                        break;

                                    if (ptList.IndexOf(new Point(x, orgY)) == -1)
                                        ptList.Add(new Point(x, orgY));
                                }
                            }
                            else if (orgX == 0 && orgY == gridDimensionY - 1)
                            {
                                if (((isHide[orgX + 2, orgY] != -1 || !currentData[orgX + 2, orgY].Equals(string.Empty)) && isHide[orgX + 1, orgY] == 1) ||
                                    ((isHide[orgX, orgY - 2] != -1 || !currentData[orgX, orgY - 2].Equals(string.Empty)) && isHide[orgX, orgY - 1] == 1) ||
                                    (isHide[orgX + 2, orgY - 2] == 1 && ((currentData[orgX + 2, orgY - 1].Equals(string.Empty) && currentData[orgX + 1, orgY - 2].Equals(string.Empty)) ||
                                    (!currentData[orgX + 2, orgY - 1].Equals(string.Empty) && !currentData[orgX + 1, orgY - 2].Equals(string.Empty)))))
                                {
                                    isHide[orgX, orgY] = iSave;
                                    continue;
                                }

                                for (int i = orgY; i >= 0; i--)
                                {
                                    if (!currentData[orgX, i].Equals(string.Empty) && int.Parse(currentData[orgX, i]) >= orgY - i + 1)
                                    {
                                        bLocked = true;

                                        break;
                                    }
                                }

                                for (int i = orgX; i < gridDimensionX; i++)
                                {
                                    if (!currentData[i, orgY].Equals(string.Empty) && int.Parse(currentData[i, orgY]) >= i + 1)
                                    {
                                        bLocked = true;

                                        break;
                                    }
                                }

                                if (!currentData[orgX + 1, orgY - 1].Equals(string.Empty))
                                {
                                    int iCnt = 0;
                                    orgPoint = new Point(orgX + 1, orgY - 1);

                                    for (y = gridDimensionY - 2; y >= 0; y--)
                                    {
                                        if (y > 1 && !currentData[1, y - 1].Equals(string.Empty))
                                        {
                                            break;
                                        }

                                        for (x = 1; x < gridDimensionX; x++)
                                        {
                                            if (x == orgX + 1 && y == orgY - 1)
                                                iCnt++;
                                            else
                                            {
                                                if (isHide[x, y] == 1 || !currentData[x, y].Equals(string.Empty) || IsNextNumeric(x, y, orgPoint))
                                                    break;

                                                iCnt++;
                                            }
                                        }
                                    }

                                    if (iCnt < int.Parse(currentData[orgX + 1, orgY - 1]))
                                    {
                                        bLocked = true;
                                    }
                                }

                                if (bLocked)
                                {
                                    isHide[orgX, orgY] = iSave;
                                    continue;
                                }

                                for (x = orgX; x < gridDimensionX; x++)
                                {
                                    if ((x > orgX && isHide[x, orgY] != -1) ||
                                        !currentData[x, orgY - 1].Equals(string.Empty) ||
                                        (x < gridDimensionX - 1 && !currentData[x + 1, orgY].Equals(string.Empty)))
                                        break;

                                    if (ptList.IndexOf(new Point(x, orgY)) == -1)
                                        ptList.Add(new Point(x, orgY));
                                }

                                for (y = orgY - 1; y >= 0; y--)
                                {
                                    if (isHide[orgX, y] != -1 ||
                                        !currentData[orgX + 1, y].Equals(string.Empty) ||
                                        (y > 0 && !currentData[orgX, y - 1].Equals(string.Empty)))
                                        break;

                                    if (ptList.IndexOf(new Point(orgX, y)) == -1)
                                        ptList.Add(new Point(orgX, y));
                                }
                            }
                            else if (orgX == gridDimensionX - 1 && orgY == gridDimensionY - 1)
                            {
                                if (((isHide[orgX - 2, orgY] != -1 || !currentData[orgX - 2, orgY].Equals(string.Empty)) && isHide[orgX - 1, orgY] != 1) ||
                                    ((isHide[orgX, orgY - 2] != -1 || !currentData[orgX, orgY - 2].Equals(string.Empty)) && isHide[orgX, orgY - 1] != 1) ||
                                    (isHide[orgX - 2, orgY - 2] == 1 && ((currentData[orgX - 2, orgY - 1].Equals(string.Empty) && currentData[orgX - 1, orgY - 2].Equals(string.Empty)) ||
                                    (!currentData[orgX - 2, orgY - 1].Equals(string.Empty) && !currentData[orgX - 1, orgY - 2].Equals(string.Empty)))))
                                {
                                    isHide[orgX, orgY] = iSave;
                                    continue;
                                }

                                for (int i = orgY; i >= 0; i--)
                                {
                                    if (!currentData[orgX, i].Equals(string.Empty) && int.Parse(currentData[orgX, i]) >= orgY - i + 1)
                                    {
                                        bLocked = true;

                                        break;
                                    }
                                }

                                for (int i = orgX; i >= 0; i--)
                                {
                                    if (!currentData[i, orgY].Equals(string.Empty) && int.Parse(currentData[i, orgY]) >= orgX - i + 1)
                                    {
                                        bLocked = true;

                                        break;
                                    }
                                }

                                if (!currentData[orgX - 1, orgY - 1].Equals(string.Empty))
                                {
                                    int iCnt = 0;
                                    orgPoint = new Point(orgX - 1, orgY - 1);

                                    for (y = gridDimensionY - 2; y >= 0; y--)
                                    {
                                        if (y > 1 && !currentData[gridDimensionX - 2, y - 1].Equals(string.Empty))
                                        {
                                            break;
                                        }

                                        for (x = gridDimensionX - 2; x >= 0; x--)
                                        {
                                            if (x == orgX - 1 && y == orgY - 1)
                                                iCnt++;
                                            else
                                            {
                                                if (isHide[x, y] == 1 || !currentData[x, y].Equals(string.Empty) || IsNextNumeric(x, y, orgPoint))
                                                    break;

                                                iCnt++;
                                            }
                                        }
                                    }

                                    if (iCnt < int.Parse(currentData[orgX - 1, orgY - 1]))
                                    {
                                        bLocked = true;
                                    }
                                }

                                if (bLocked)
                                {
                                    isHide[orgX, orgY] = iSave;
                                    continue;
                                }

                                for (x = orgX; x >= 0; x--)
                                {
                                    if ((x < orgX && isHide[x, orgY] != -1) ||
                                        !currentData[x, orgY - 1].Equals(string.Empty) ||
                                        (x > 0 && !currentData[x - 1, orgY].Equals(string.Empty)))
                                        break;

                                    if (ptList.IndexOf(new Point(x, orgY)) == -1)
                                        ptList.Add(new Point(x, orgY));
                                }

                                for (y = orgY - 1; y >= 0; y--)
                                {
                                    if (isHide[orgX, y] != -1 ||
                                        !currentData[orgX - 1, y].Equals(string.Empty) ||
                                        (y > 0 && !currentData[orgX, y - 1].Equals(string.Empty)))
                                        break;

                                    if (ptList.IndexOf(new Point(orgX, y)) == -1)
                                        ptList.Add(new Point(orgX, y));
                                }
                            }

                            // Restore the corner's value before the size check. The corner blocks
                            // above restore it on their own exits, so every path reaches the next
                            // cell with the corner unchanged.
                            isHide[orgX, orgY] = iSave;

                            // Reject when the numbers found plus every cell collected so far
                            // exceed the region size. ptList still holds cells from corners that
                            // passed earlier, and they are counted and cleared as well. Example: a
                            // region of 12 cells, iSum 7 and 6 collected cells gives 13 > 12,
                            // which rejects.
                            if (ptList.Count > 0 && iSum + ptList.Count > iRouteCnt)
                            {
                                ptList.Clear();
                                continue;
                            }
                        }

                        if (skipNext)
                            break;
                    }

                    if (skipNext)
                        break;
                }

                // lstHide is replaced, and only collected cells that are still undecided become
                // water, tagged 1001.
                if (ptList.Count > 0)
                {
                    lstHide.Clear();

                    for (int i = 0; i < ptList.Count; i++)
                    {
                        if (isHide[ptList[i].X, ptList[i].Y] == -1)
                            lstHide.Add(new int[] { ptList[i].X, ptList[i].Y, 1001 });
                    }

                    // lstHide.Count is read on every pass, so neighbours appended here are
                    // themselves tested, and the chain grows until no entry yields a direction.
                    // UnHideLocked codes 1 to 4 mean x + 1, x - 1, y + 1 and y - 1.
                    for (int i = 0; i < lstHide.Count; i++)
                    {
                        x = lstHide[i][0];
                        y = lstHide[i][1];

                        switch (UnHideLocked(x, y))
                        {
                            case 1:
                                lstHide.Add(new int[] { x + 1, y, 350 });
                                break;
                            case 2:
                                lstHide.Add(new int[] { x - 1, y, 351 });
                                break;
                            case 3:
                                lstHide.Add(new int[] { x, y + 1, 352 });
                                break;
                            case 4:
                                lstHide.Add(new int[] { x, y - 1, 353 });
                                break;

                        }
                    }

                    if (lstHide.Count > 0)
                    {
                        ptList.Clear();

                        for (int i = 0; i < lstHide.Count; i++)
                        {
                            x = lstHide[i][0];
                            y = lstHide[i][1];

                            ptList.Add(new Point(x, y));
                        }

                        // When both cells beside a corner will be water and the inner diagonal is
                        // still undecided, that diagonal is recorded as land in routeData rather
                        // than returned. The three tests after this one do the same for the other
                        // corners.
                        if (ptList.IndexOf(new Point(1, 0)) != -1 && ptList.IndexOf(new Point(0, 1)) != -1 && isHide[1, 1] == -1)
                        {
                            routeData.Add(new int[] { 1, 1, 354 });
                        }

                        if (ptList.IndexOf(new Point(gridDimensionX - 2, 0)) != -1 && ptList.IndexOf(new Point(gridDimensionX - 1, 1)) != -1 && isHide[gridDimensionX - 2, 1] == -1)
                        {
                            routeData.Add(new int[] { gridDimensionX - 2, 1, 355 });
                        }

                        if (ptList.IndexOf(new Point(gridDimensionX - 2, gridDimensionY - 1)) != -1 && ptList.IndexOf(new Point(gridDimensionX - 1, gridDimensionY - 2)) != -1 && isHide[gridDimensionX - 2, gridDimensionY - 2] == -1)
                        {
                            routeData.Add(new int[] { gridDimensionX - 2, gridDimensionY - 2, 356 });
                        }

                        if (ptList.IndexOf(new Point(1, gridDimensionY - 1)) != -1 && ptList.IndexOf(new Point(0, gridDimensionY - 2)) != -1 && isHide[1, gridDimensionY - 2] == -1)
                        {
                            routeData.Add(new int[] { 1, gridDimensionY - 2, 357 });
                        }
                    }
                }

                ptList.Clear();
                #endregion
            }
            else if (flags == 3)
            {
                #region NextSolution 3
                // lstUnHide holds each CanalAroundIsland result before it is appended to lstHide,
                // so several islands can add water in one call.
                lstUnHide.Clear();

                for (orgY = 0; orgY < gridDimensionY; orgY++)
                {
                    for (orgX = 0; orgX < gridDimensionX; orgX++)
                    {
                        if (currentIndex >= orgX + orgY * gridDimensionX)
                            continue;

                        currentIndex = orgX + orgY * gridDimensionX;

                        if (!currentData[orgX, orgY].Equals(string.Empty))
                        {
                            bLocked = false;

                            int intValue = int.Parse(currentData[orgX, orgY]);

                            // Numbers on the top or bottom row. A value of at most half the width
                            // is skipped, and that continue also skips the column test further
                            // down for the same cell. This matters for numbers in a corner.
                            if (orgY == 0 || orgY == gridDimensionY - 1)
                            {
                                if (intValue <= gridDimensionX / 2)
                                    continue;

                                routePath.Clear();

                                // w and e come from UnhideSizeInLineX in modes 1 and 2 from this
                                // cell. The smaller one is kept and the other is measured again
                                // from the neighbouring cell with only the remaining count, giving
                                // a run of iSize cells that starts at stpX.
                                int w = UnhideSizeInLineX(1, orgX, orgY, intValue);
                                int e = UnhideSizeInLineX(2, orgX, orgY, intValue);
                                int stpX, iSize;

                                // With orgX 5, w 2 and e recomputed as 3, the run is 5 cells long
                                // and starts at stpX = 2.
                                if (w <= e)
                                {
                                    e = UnhideSizeInLineX(2, orgX - 1, orgY, intValue - w);
                                    iSize = w + e;
                                    stpX = orgX - e;
                                }
                                else
                                {
                                    // Here stpX = orgX - e + 1, so orgX 5 with e 3 starts the run
                                    // at column 3.
                                    w = UnhideSizeInLineX(1, orgX + 1, orgY, intValue - e);
                                    stpX = orgX - e + 1;
                                    iSize = w + e;
                                }

                                // Values up to the width need a run exactly as long as the value.
                                if (intValue <= gridDimensionX)
                                {
                                    if (iSize == intValue)
                                    {
                                        for (x = stpX; x < stpX + intValue; x++)
                                        {
                                            // The run is dropped when two side-by-side cells two
                                            // rows in from its row, under any of its columns, are
                                            // both water.
                                            if ((orgY == 0 && isHide[x, orgY + 2] == 1 && x < gridDimensionX - 1 && isHide[x + 1, orgY + 2] == 1) ||
                                                (orgY == gridDimensionY - 1 && isHide[x, orgY - 2] == 1 && x < gridDimensionX - 1 && isHide[x + 1, orgY - 2] == 1))
                                            {
                                                bLocked = true;
                                                break;
                                            }
                                        }

                                        // This continue also skips the column test for the same
                                        // cell.
                                        if (bLocked)
                                            continue;

                                        // Run cells go into routePath for CanalAroundIsland. Cells
                                        // not yet land are recorded in routeData tagged 280 plus
                                        // their offset in the run, so stpX 2 and x 4 give 282. Any
                                        // such record sets bLocked, which skips the column test
                                        // below.
                                        for (x = stpX; x < stpX + intValue; x++)
                                        {
                                            routePath.Add(new Point(x, orgY));

                                            if (isHide[x, orgY] != 0)
                                            {
                                                routeData.Add(new int[] { x, orgY, 280 + x - stpX });
                                                bLocked = true;
                                            }
                                        }
                                    }
                                }
                                else if (iSize == gridDimensionX)
                                {
                                    // A value larger than the width is handled only when the run
                                    // spans the whole row. Cells not yet land are recorded, tagged
                                    // 290 plus their offset, and the x test stops at the board
                                    // edge because intValue exceeds the width. routePath stays
                                    // empty in this case, so CanalAroundIsland is not called for
                                    // it.
                                    for (x = stpX; x < stpX + intValue; x++)
                                    {
                                        if (x >= gridDimensionX)
                                            break;

                                        if (isHide[x, orgY] != 0)
                                        {
                                            routeData.Add(new int[] { x, orgY, 290 + x - stpX });
                                            bLocked = true;
                                        }
                                    }
                                }

                                // Only a run written completely to routePath gets its surrounding
                                // water, and the result is appended to what lstHide already holds.
                                if (routePath.Count == intValue)
                                {
                                    lstUnHide = CanalAroundIsland();

                                    for (int i = 0; i < lstUnHide.Count; i++)
                                        lstHide.Add(lstUnHide[i]);
                                }
                            }

                            // bLocked is true here only when the row test recorded new land cells.
                            if (bLocked)
                                continue;

                            // The same procedure for numbers in the left or right column, using
                            // UnhideSizeInLineY. Both column branches tag with 450 plus the
                            // offset, and recording here does not set bLocked.
                            if (orgX == 0 || orgX == gridDimensionX - 1)
                            {
                                // Values of at most half the height are skipped.
                                if (intValue <= gridDimensionY / 2)
                                    continue;

                                routePath.Clear();

                                int n = UnhideSizeInLineY(1, orgX, orgY, intValue);
                                int s = UnhideSizeInLineY(2, orgX, orgY, intValue);
                                int stpY, iSize;

                                if (n <= s)
                                {
                                    s = UnhideSizeInLineY(2, orgX, orgY - 1, intValue - n);
                                    iSize = n + s;
                                    stpY = orgY - s;
                                }
                                else
                                {
                                    n = UnhideSizeInLineY(1, orgX, orgY + 1, intValue - s);
                                    stpY = orgY - s + 1;
                                    iSize = n + s;
                                }

                                if (intValue <= gridDimensionY)
                                {
                                    if (iSize == intValue)
                                    {
                                        bLocked = false;

                                        for (y = stpY; y < stpY + intValue; y++)
                                        {
                                            if ((orgX == 0 && isHide[orgX + 2, y] == 1 && y < gridDimensionY - 1 && isHide[orgX + 2, y + 1] == 1) ||
                                                (orgX == gridDimensionX - 1 && isHide[orgX - 2, y] == 1 && y < gridDimensionY - 1 && isHide[orgX - 2, y + 1] == 1))
                                            {
                                                bLocked = true;
                                                break;
                                            }
                                        }

                                        if (bLocked)
                                            continue;

                                        for (y = stpY; y < stpY + intValue; y++)
                                        {
                                            routePath.Add(new Point(orgX, y));

                                            if (isHide[orgX, y] != 0)
                                                routeData.Add(new int[] { orgX, y, 450 + y - stpY });
                                        }
                                    }
                                }
                                else if (iSize == gridDimensionY)
                                {
                                    for (y = stpY; y < stpY + intValue; y++)
                                    {
                                        if (y >= gridDimensionY)
                                            break;

                                        if (isHide[orgX, y] != 0)
                                            routeData.Add(new int[] { orgX, y, 450 + y - stpY });
                                    }
                                }

                                if (routePath.Count == intValue)
                                {
                                    lstUnHide = CanalAroundIsland();

                                    for (int i = 0; i < lstUnHide.Count; i++)
                                        lstHide.Add(lstUnHide[i]);
                                }
                            }
                        }

                        if (skipNext)
                            break;
                    }

                    if (skipNext)
                        break;
                }
                #endregion
            }
            else if (flags == 4)
            {
                #region NextSolution 4
                for (orgY = 0; orgY < gridDimensionY; orgY++)
                 {
                    for (orgX = 0; orgX < gridDimensionX; orgX++)
                    {
                        if (currentIndex >= orgX + orgY * gridDimensionX)
                            continue;

                        currentIndex = orgX + orgY * gridDimensionX;

                        if (currentData[orgX, orgY].Equals(string.Empty))
                            continue;

                        int intValue = int.Parse(currentData[orgX, orgY]); ;

                        routePath.Clear();
                        routePath.Add(new Point(orgX, orgY));

                        turnOver = 0;
                        // Measure the island the number already has. If it already has intValue
                        // cells, there is nothing to extend.
                        IslandSize(new Point(orgX, orgY));

                        if (routePath.Count == intValue)
                            continue;

                        int cntL, cntR;
                        cntL = cntR = 0;

                        int L, R;
                        L = R = -1;

                        bLocked = false;

                        // Left-edge case. The number is in column 1 and above half the width plus
                        // one, or in column 2 and above gridDimensionY + 1 with column 1 of its
                        // row neither water nor numbered. It may then need to reach column 0.
                        if (((orgX == 1 && intValue > gridDimensionX / 2 + 1) ||
                            (orgX == 2 && intValue > gridDimensionY + 1 && isHide[1, orgY] != 1 && currentData[1, orgY].Equals(string.Empty))))
                        {
                            // cntL counts column-0 cells from this row upward until water, and L
                            // ends on the last one counted. A number in column 0 locks the case,
                            // as does a number in column 1, except on this row when orgX is 1
                            // because that is the number itself.
                            for (y = orgY; y >= 0; y--)
                            {
                                if (!currentData[0, y].Equals(string.Empty))
                                {
                                    bLocked = true;
                                    break;
                                }

                                if (orgX == 2 || (orgX == 1 && y < orgY))
                                {
                                    if (!currentData[1, y].Equals(string.Empty))
                                    {
                                        bLocked = true;
                                        break;
                                    }
                                }

                                if (isHide[0, y] == 1)
                                {
                                    break;
                                }

                                cntL++;
                                L = y;
                            }

                            // cntR counts downward the same way. This row is counted by both
                            // scans, which is why the stretch length below is cntL + cntR - 1.
                            for (y = orgY; y < gridDimensionY; y++)
                            {
                                if (!currentData[0, y].Equals(string.Empty))
                                {
                                    bLocked = true;
                                    break;
                                }

                                if (orgX == 2 || (orgX == 1 && y > orgY))
                                {
                                    if (!currentData[1, y].Equals(string.Empty))
                                    {
                                        bLocked = true;
                                        break;
                                    }
                                }

                                if (isHide[0, y] == 1)
                                {
                                    break;
                                }

                                cntR++;
                                R = y;
                            }

                            // The bridge cells from the number across to column 1 (orgX of them)
                            // go into lstNext first, and every test below measures what is left of
                            // intValue after them.
                            if (!bLocked)
                            {
                                for (x = orgX; x > 0; x--)
                                    lstNext.Add(new int[3] { x, orgY, 350 });

                                // Choose which part of column 0 to take. Let rem = intValue -
                                // lstNext.Count and run = cntL + cntR - 1 (the open stretch
                                // through this row). The whole stretch is taken when run <= rem
                                // and run >= rem / 2. Only the upper part is taken when the
                                // downward count alone would overshoot, and only the lower part in
                                // the mirror case. Otherwise cells from L toward R are taken until
                                // lstNext reaches intValue. Example: orgX 1, value 8, cntL 3, cntR
                                // 4 gives rem 7 and run 6, so all six cells are taken.
                                if (cntL + cntR - 1 <= intValue - lstNext.Count && cntL + cntR - 1 >= (intValue - lstNext.Count) / 2)
                                {
                                    for (y = orgY - cntL + 1; y < orgY + cntR; y++)
                                        lstNext.Add(new int[3] { 0, y, 355 });
                                }
                                else if (cntL + lstNext.Count <= intValue && cntR + lstNext.Count > intValue)
                                {
                                    for (y = L; y <= orgY; y++)
                                        lstNext.Add(new int[3] { 0, y, 356 });
                                }
                                else if (cntL + lstNext.Count > intValue && cntR + lstNext.Count <= intValue)
                                {
                                    for (y = orgY; y <= R; y++)
                                        lstNext.Add(new int[3] { 0, y, 357 });
                                }
                                else if (cntL + lstNext.Count < intValue && cntR + lstNext.Count < intValue && cntL + cntR + lstNext.Count - 1 >= intValue)
                                {
                                    for (y = L; y <= R; y++)
                                    {
                                        lstNext.Add(new int[3] { 0, y, 358 });

                                        if (lstNext.Count >= intValue)
                                            break;
                                    }
                                }
                            }
                        }

                        // The counters are reset for the right-edge case, but lstNext is not.
                        // lstNext.Count there includes cells taken by the left-edge case for this
                        // same number.
                        cntL = cntR = 0;
                        L = R = -1;

                        bLocked = false;

                        if (((orgX == gridDimensionX - 2 && intValue > gridDimensionX / 2 + 1) ||
                            (orgX == gridDimensionX - 3 && intValue > gridDimensionY + 1 && isHide[gridDimensionX - 2, orgY] != 1 && currentData[gridDimensionX - 2, orgY].Equals(string.Empty))))
                        {
                            for (y = orgY; y >= 0; y--)
                            {
                                if (!currentData[gridDimensionX - 1, y].Equals(string.Empty))
                                {
                                    bLocked = true;
                                    break;
                                }

                                if (orgX == gridDimensionX - 3 || (orgX == gridDimensionX - 2 && y < orgY))
                                {
                                    if (!currentData[gridDimensionX - 2, y].Equals(string.Empty))
                                    {
                                        bLocked = true;
                                        break;
                                    }
                                }

                                if (isHide[gridDimensionX - 1, y] == 1)
                                    break;

                                cntL++;
                                L = y;
                            }

                            for (y = orgY; y < gridDimensionY; y++)
                            {
                                if (!currentData[gridDimensionX - 1, y].Equals(string.Empty))
                                {
                                    bLocked = true;
                                    break;
                                }

                                if (orgX == gridDimensionX - 3 || (orgX == gridDimensionX - 2 && y > orgY))
                                {
                                    if (!currentData[gridDimensionX - 2, y].Equals(string.Empty))
                                    {
                                        bLocked = true;
                                        break;
                                    }
                                }

                                if (isHide[gridDimensionX - 1, y] == 1)
                                    break;

                                cntR++;
                                R = y;
                            }

                            if (!bLocked)
                            {
                                // Here the bridge runs from the number to column gridDimensionX -
                                // 2, and column gridDimensionX - 1 is the stretch.
                                for (x = orgX; x < gridDimensionX - 1; x++)
                                    lstNext.Add(new int[3] { x, orgY, 360 });

                                if (cntL + cntR - 1 <= intValue - lstNext.Count && cntL + cntR - 1 >= (intValue - lstNext.Count) / 2)
                                {
                                    for (y = orgY - cntL + 1; y < orgY + cntR; y++)
                                        lstNext.Add(new int[3] { gridDimensionX - 1, y, 365 });
                                }
                                else if (cntL + lstNext.Count <= intValue && cntR + lstNext.Count > intValue)
                                {
                                    for (y = L; y <= orgY; y++)
                                        lstNext.Add(new int[3] { gridDimensionX - 1, y, 366 });
                                }
                                else if (cntL + lstNext.Count > intValue && cntR + lstNext.Count <= intValue)
                                {
                                    for (y = orgY; y <= R; y++)
                                        lstNext.Add(new int[3] { gridDimensionX - 1, y, 367 });
                                }
                                else if (cntL + lstNext.Count < intValue && cntR + lstNext.Count < intValue && cntL + cntR + lstNext.Count - 1 >= intValue)
                                {
                                    for (y = L; y <= R; y++)
                                    {
                                        lstNext.Add(new int[3] { gridDimensionX - 1, y, 368 });

                                        if (lstNext.Count >= intValue)
                                            break;
                                    }
                                }
                            }
                        }

                        cntL = cntR = 0;
                        L = R = -1;

                        bLocked = false;

                        // Top-edge case: the same rule along row 0, with the width and height
                        // roles swapped in the size limits.
                        if (((orgY == 1 && intValue > gridDimensionY / 2 + 1) ||
                            (orgY == 2 && intValue > gridDimensionX + 1 && isHide[orgX, 1] != 1 && currentData[orgX, 1].Equals(string.Empty))))
                        {
                            for (x = orgX; x >= 0; x--)
                            {
                                if (!currentData[x, 0].Equals(string.Empty))
                                {
                                    bLocked = true;
                                    break;
                                }

                                if (orgY == 2 || (orgY == 1 && x < orgX))
                                {
                                    if (!currentData[x, 1].Equals(string.Empty))
                                    {
                                        bLocked = true;
                                        break;
                                    }
                                }

                                if (isHide[x, 0] == 1)
                                    break;

                                cntL++;
                                L = x;
                            }

                            for (x = orgX; x < gridDimensionX; x++)
                            {
                                if (!currentData[x, 0].Equals(string.Empty))
                                {
                                    bLocked = true;
                                    break;
                                }

                                if (orgY == 2 || (orgY == 1 && x > orgX))
                                {
                                    if (!currentData[x, 1].Equals(string.Empty))
                                    {
                                        bLocked = true;
                                        break;
                                    }
                                }

                                if (isHide[x, 0] == 1)
                                    break;

                                cntR++;
                                R = x;
                            }

                            if (!bLocked)
                            {
                                for (y = orgY; y > 0; y--)
                                    lstNext.Add(new int[3] { orgX, y, 370 });

                                if (cntL + cntR - 1 <= intValue - lstNext.Count && cntL + cntR - 1 >= (intValue - lstNext.Count) / 2)
                                {
                                    for (x = orgX - cntL + 1; x < orgX + cntR; x++)
                                        lstNext.Add(new int[3] { x, 0, 375 });
                                }
                                else if (cntL + lstNext.Count <= intValue && cntR + lstNext.Count > intValue)
                                {
                                    for (x = L; x <= orgX; x++)
                                        lstNext.Add(new int[3] { x, 0, 376 });
                                }
                                else if (cntL + lstNext.Count > intValue && cntR + lstNext.Count <= intValue)
                                {
                                    for (x = orgX; x <= R; x++)
                                        lstNext.Add(new int[3] { x, 0, 377 });
                                }
                                else if (cntL + lstNext.Count < intValue && cntR + lstNext.Count < intValue && cntL + cntR + lstNext.Count - 1 >= intValue)
                                {
                                    for (x = L; x <= R; x++)
                                    {
                                        lstNext.Add(new int[3] { x, 0, 378 });

                                        if (lstNext.Count >= intValue)
                                            break;
                                    }
                                }
                            }
                        }

                        cntL = cntR = 0;
                        L = R = -1;

                        bLocked = false;

                        // Bottom-edge case: the same rule along the last row.
                        if (((orgY == gridDimensionY - 2 && intValue > gridDimensionY / 2 + 1) ||
                            (orgY == gridDimensionY - 3 && intValue > gridDimensionX + 1 && isHide[orgX, gridDimensionY - 2] != 1 && currentData[orgX, gridDimensionY - 2].Equals(string.Empty))))
                        {
                            for (x = orgX; x >= 0; x--)
                            {
                                if (!currentData[x, gridDimensionY - 1].Equals(string.Empty))
                                {
                                    bLocked = true;
                                    break;
                                }

                                if (orgY == gridDimensionY - 3 || (orgY == gridDimensionY - 2 && x < orgX))
                                {
                                    if (!currentData[x, gridDimensionY - 2].Equals(string.Empty))
                                    {
                                        bLocked = true;
                                        break;
                                    }
                                }

                                if (isHide[x, gridDimensionY - 1] == 1)
                                    break;

                                cntL++;
                                L = x;
                            }

                            for (x = orgX; x < gridDimensionX; x++)
                            {
                                if (!currentData[x, gridDimensionY - 1].Equals(string.Empty))
                                {
                                    bLocked = true;
                                    break;
                                }

                                if (orgY == gridDimensionY - 3 || (orgY == gridDimensionY - 2 && x > orgX))
                                {
                                    if (!currentData[x, gridDimensionY - 2].Equals(string.Empty))
                                    {
                                        bLocked = true;
                                        break;
                                    }
                                }

                                if (isHide[x, gridDimensionY - 1] == 1)
                                    break;

                                cntR++;
                                R = x;
                            }

                            if (!bLocked)
                            {
                                for (y = orgY; y < gridDimensionY - 1; y++)
                                    lstNext.Add(new int[] { orgX, y, 380 });

                                if (cntL + cntR - 1 <= intValue - lstNext.Count && cntL + cntR - 1 >= (intValue - lstNext.Count) / 2)
                                {
                                    for (x = orgX - cntL + 1; x < orgX + cntR; x++)
                                        lstNext.Add(new int[] { x, gridDimensionY - 1, 385 });
                                }
                                else if (cntL + lstNext.Count <= intValue && cntR + lstNext.Count > intValue)
                                {
                                    for (x = L; x <= orgX; x++)
                                        lstNext.Add(new int[] { x, gridDimensionY - 1, 386 });
                                }
                                else if (cntL + lstNext.Count > intValue && cntR + lstNext.Count <= intValue)
                                {
                                    for (x = orgX; x <= R; x++)
                                        lstNext.Add(new int[] { x, gridDimensionY - 1, 387 });
                                }
                                else if (cntL + lstNext.Count < intValue && cntR + lstNext.Count < intValue && cntL + cntR + lstNext.Count - 1 >= intValue)
                                {
                                    for (x = L; x <= R; x++)
                                    {
                                        lstNext.Add(new int[] { x, gridDimensionY - 1, 388 });

                                        if (lstNext.Count >= intValue)
                                            break;
                                    }
                                }
                            }
                        }

                        // Keep only undecided cells, each once; the rest of lstNext is dropped and
                        // the list is emptied for the next cell.
                        List<int[]> lstKept = new List<int[]>();
                        for (int i = 0; i < lstNext.Count; i++)
                        {
                            if (isHide[lstNext[i][0], lstNext[i][1]] == -1 && !IsExist(lstKept, lstNext[i][0], lstNext[i][1]))
                                lstKept.Add(lstNext[i]);
                        }

                        lstNext.Clear();

                        if (lstKept.Count < 1)
                            continue;

                        // Trial: mark the kept cells as land, measure the island from the number,
                        // and write the saved values back before anything else reads isHide.
                        int[] iSave = new int[lstKept.Count];

                        for (int i = 0; i < lstKept.Count; i++)
                        {
                            iSave[i] = isHide[lstKept[i][0], lstKept[i][1]];
                            isHide[lstKept[i][0], lstKept[i][1]] = 0;
                        }

                        routePath.Clear();
                        routePath.Add(new Point(orgX, orgY));

                        turnOver = 0;
                        IslandSize(new Point(orgX, orgY));

                        for (int i = 0; i < lstKept.Count; i++)
                            isHide[lstKept[i][0], lstKept[i][1]] = iSave[i];

                        // An island larger than the value, or one that did not grow past the
                        // number, rejects the trial, and its cells are not recorded.
                        if (routePath.Count > intValue || routePath.Count <= 1)
                            continue;

                        // If the trial island is exactly intValue, every undecided empty cell
                        // touching it becomes water, tagged 515. The ptList check means a cell
                        // beside two island cells is added once.
                        if (routePath.Count == intValue)
                        {
                            List<Point> ptList = new List<Point>();

                            for (int i = 0; i < routePath.Count; i++)
                            {
                                int px = routePath[i].X;
                                int py = routePath[i].Y;

                                if (px > 0 && isHide[px - 1, py] == -1 && currentData[px - 1, py].Equals(string.Empty) &&
                                    routePath.IndexOf(new Point(px - 1, py)) == -1 && ptList.IndexOf(new Point(px - 1, py)) == -1)
                                {
                                    ptList.Add(new Point(px - 1, py));
                                }

                                if (px < gridDimensionX - 1 && isHide[px + 1, py] == -1 && currentData[px + 1, py].Equals(string.Empty) &&
                                    routePath.IndexOf(new Point(px + 1, py)) == -1 && ptList.IndexOf(new Point(px + 1, py)) == -1)
                                {
                                    ptList.Add(new Point(px + 1, py));
                                }

                                if (py > 0 && isHide[px, py - 1] == -1 && currentData[px, py - 1].Equals(string.Empty) &&
                                    routePath.IndexOf(new Point(px, py - 1)) == -1 && ptList.IndexOf(new Point(px, py - 1)) == -1)
                                {
                                    ptList.Add(new Point(px, py - 1));
                                }

                                if (py < gridDimensionY - 1 && isHide[px, py + 1] == -1 && currentData[px, py + 1].Equals(string.Empty) &&
                                    routePath.IndexOf(new Point(px, py + 1)) == -1 && ptList.IndexOf(new Point(px, py + 1)) == -1)
                                {
                                    ptList.Add(new Point(px, py + 1));
                                }
                            }

                            for (int i = 0; i < ptList.Count; i++)
                                lstHide.Add(new int[] { ptList[i].X, ptList[i].Y, 515 });
                        }

                        // The kept cells are recorded as land whether or not the island came out
                        // complete.
                        for (int i = 0; i < lstKept.Count; i++)
                            routeData.Add(lstKept[i]);

                        lstKept.Clear();

                        // routeData is a field and this branch never clears it, so entries left
                        // from before the call also stop the scan at the first cell examined. The
                        // same holds in every branch that stops on routeData.Count. Only flags 0,
                        // 13, 18 and 19 clear routeData, and only on the paths that reach those
                        // Clear calls.
                        if (routeData.Count > 0 || skipNext)
                            break;
                    }

                    if (routeData.Count > 0 || skipNext)
                        break;
                }
                #endregion
            }
            else if (flags == 5)
            {
                #region NextSolution 5
                // Flag 5 has no skipNext test and no stop on a finding, so it always scans to the
                // last cell and collects every block that matches.
                for (orgY = 0; orgY < gridDimensionY; orgY++)
                {
                    for (orgX = 0; orgX < gridDimensionX; orgX++)
                    {
                        if (currentIndex >= orgX + orgY * gridDimensionX)
                            continue;

                        currentIndex = orgX + orgY * gridDimensionX;

                        if (currentData[orgX, orgY].Equals(string.Empty) || isHide[orgX, orgY] != -1)
                            continue;

                        int intValue = int.Parse(currentData[orgX, orgY]);

                        // Only these even values are handled. Each is treated as a block two cells
                        // wide and intValue / 2 cells long, so an 8 gives a 4 by 2 block.
                        if (intValue != 4 && intValue != 6 && intValue != 8 && intValue != 10 && intValue != 12 && intValue != 16)
                            continue;

                        bLocked = false;

                        int cntX = 0;
                        switch (intValue)
                        {
                            // island으로 만들어질 수 있는 셀개수에 바로 포함됨
                            case 4:
                                cntX = 2;
                                break;
                            case 6:
                                cntX = 3;
                                break;
                            case 8:
                                cntX = 4;
                                break;
                            case 10:
                                cntX = 5;
                                break;
                            case 12:
                                cntX = 6;
                                break;
                            case 16:
                                cntX = 8;
                                break;
                        }

                        int Left, Right, Top, Bottom;

                        // GetIslandRect returns {Left, Right, Top, Bottom}; any negative entry
                        // means no usable rectangle.
                        int[] rect = GetIslandRect(orgX, orgY, cntX);

                        Left = rect[0];
                        Right = rect[1];
                        Top = rect[2];
                        Bottom = rect[3];

                        if (Left >= 0 && Right >= 0 && Top >= 0 && Bottom >= 0)
                        {
                            // Horizontal block: exactly cntX columns by two rows, so its area
                            // equals the value.
                            if (Right - Left == cntX - 1 && Bottom - Top == 1)
                            {
                                // A block that already contains water is left alone.
                                for (y = Top; y < Bottom + 1; y++)
                                {
                                    if (y < 0 || y > gridDimensionY - 1)
                                        continue;

                                    for (x = Left; x < Right + 1; x++)
                                    {
                                        if (x < 0 || x > gridDimensionX - 1 || isHide[x, y] != 1)
                                            continue;

                                        bLocked = true;
                                        break;
                                    }

                                    if (bLocked)
                                        break;
                                }

                                if (bLocked)
                                    continue;

                                // The block's top and bottom sides are marked water only when
                                // neither row two steps beyond them has two side-by-side water
                                // cells within the block's columns, widened by one to the left.
                                for (x = Left - 1; x < Right; x++)
                                {
                                    if (x < 0 || x > gridDimensionX - 2)
                                        continue;

                                    if ((Top - 2 >= 0 && isHide[x, Top - 2] == 1 && isHide[x + 1, Top - 2] == 1) ||
                                        (Bottom + 2 < gridDimensionY && isHide[x, Bottom + 2] == 1 && isHide[x + 1, Bottom + 2] == 1))
                                    {
                                        bLocked = true;
                                        break;
                                    }
                                }

                                if (!bLocked)
                                {
                                    for (x = Left; x < Right + 1; x++)
                                    {
                                        if (x < 0 || x > gridDimensionX - 1)
                                            continue;

                                        if (Top > 0)
                                            lstHide.Add(new int[] { x, Top - 1, 1390 });
                                        if (Bottom < gridDimensionY - 1)
                                            lstHide.Add(new int[] { x, Bottom + 1, 1391 });
                                    }
                                }

                                // For the end columns, the rows checked for water pairs are
                                // shifted up by one when the number sits in row 0 or 1.
                                int startY = orgY < 2 ? Top - 1 : Top;
                                int endY = orgY < 2 ? Bottom : Bottom + 1;

                                for (y = startY; y < endY; y++)
                                {
                                    if (y < 0 || y > gridDimensionY - 2)
                                        continue;

                                    if ((Left - 2 >= 0 && isHide[Left - 2, y] == 1 && isHide[Left - 2, y + 1] == 1) ||
                                        (Right + 2 < gridDimensionX && isHide[Right + 2, y] == 1 && isHide[Right + 2, y + 1] == 1))
                                    {
                                        bLocked = true;
                                        break;
                                    }
                                }

                                // A lock from the top and bottom test also lands here and skips
                                // the end columns.
                                if (bLocked)
                                    continue;

                                for (y = Top; y < Bottom + 1; y++)
                                {
                                    if (y < 0 || y > gridDimensionY - 1)
                                        continue;

                                    if (Left > 0)
                                        lstHide.Add(new int[]{ Left - 1, y, 1392 });
                                    if (Right < gridDimensionX - 1)
                                        lstHide.Add(new int[]{ Right + 1, y, 1393 });
                                }
                            }
                            else if (Right - Left == 1 && Bottom - Top >= cntX - 1)
                            {
                                // Vertical block: two columns wide and at least cntX rows tall.
                                // The horizontal case needs the exact length.
                                for (x = Left; x < Right + 1; x++)
                                {
                                    if (x < 0 || x > gridDimensionX - 1)
                                        continue;

                                    for (y = Top; y < Bottom + 1; y++)
                                    {
                                        if (y < 0 || y > gridDimensionY - 1 || isHide[x, y] != 1)
                                            continue;

                                        bLocked = true;
                                        break;
                                    }

                                    if (bLocked)
                                        break;
                                }

                                if (bLocked)
                                    continue;

                                for (y = Top - 1; y < Bottom; y++)
                                {
                                    if (y < 0 || y > gridDimensionY - 2)
                                        continue;

                                    if ((Left - 2 >= 0 && isHide[Left - 2, y] == 1 && isHide[Left - 2, y + 1] == 1) ||
                                        (Right + 2 < gridDimensionX && isHide[Right + 2, y] == 1 && isHide[Right + 2, y + 1] == 1))
                                    {
                                        bLocked = true;
                                        break;
                                    }
                                }

                                if (bLocked)
                                    continue;

                                for (y = Top; y < Bottom + 1; y++)
                                {
                                    if (y < 0 || y > gridDimensionY - 1)
                                        continue;

                                    if (Left > 0)
                                        lstHide.Add(new int[] { Left - 1, y, 1394 });
                                    if (Right < gridDimensionX - 1)
                                        lstHide.Add(new int[] { Right + 1, y, 1395 });
                                }

                                int startX = orgX < 2 ? Left - 1 : Left;
                                int endX = orgX < 2 ? Right : Right + 1;

                                for (x = startX; x < endX; x++)
                                {
                                    if (x < 0 || x > gridDimensionX - 2)
                                        continue;

                                    if ((Top - 2 >= 0 && isHide[x, Top - 2] == 1 && isHide[x + 1, Top - 2] == 1) ||
                                        (Bottom + 2 < gridDimensionY && isHide[x, Bottom + 2] == 1 && isHide[x + 1, Bottom + 2] == 1))
                                    {
                                        bLocked = true;

                                        break;
                                    }
                                }

                                if (bLocked)
                                    continue;

                                for (x = Left; x < Right + 1; x++)
                                {
                                    if (x < 0 || x > gridDimensionX - 1)
                                        continue;

                                    if (Top > 0)
                                        lstHide.Add(new int[] { x, Top - 1, 1396 });
                                    if (Bottom < gridDimensionY - 1)
                                        lstHide.Add(new int[] { x, Bottom + 1, 1397 });
                                }
                            }
                        }
                    }
                }
                #endregion
            }
            else if (flags == 6)
            {
                #region NextSolution 6
                // bComplete is set when the recorded cells reach exactly the value. Only then are
                // their neighbours returned as water after the scan.
                bool bComplete = false;

                for (orgY = 0; orgY < gridDimensionY; orgY++)
                {
                    for (orgX = 0; orgX < gridDimensionX; orgX++)
                    {
                        if (skipNext)
                            break;

                        if (currentIndex >= orgX + orgY * gridDimensionX)
                            continue;

                        currentIndex = orgX + orgY * gridDimensionX;

                        if (currentData[orgX, orgY].Equals(string.Empty))
                            continue;

                        // Numbers already marked land are skipped.
                        if (isHide[orgX, orgY] == 0)
                            continue;

                        bLocked = false;
                        bool bRange = false;

                        int intValue = int.Parse(currentData[orgX, orgY]);

                        // Only numbers off the border. Four sub-rules are tried in order: the row
                        // above, the row below, the column to the left, then the column to the
                        // right. Each later one runs only while nothing is locked and routeData is
                        // still empty.
                        if (0 < orgX && orgX < gridDimensionX - 1 && 0 < orgY && orgY < gridDimensionY - 1)
                        {
                            #region
                            // Values wider than the board skip both row cases (bRange). The
                            // row-above case is tried only in the upper half, and only when the
                            // number is at least as far from the left and right sides as from the
                            // top.
                            if (intValue > gridDimensionX)
                                bRange = true;
                            else if (orgY <= gridDimensionY / 2)
                            {
                                if (orgX >= orgY && gridDimensionX - orgX - 1 >= orgY)
                                {
                                    int minX, maxX, cx;

                                    minX = maxX = -1;
                                    cx = 0;

                                    // Widen along row orgY - 1 to the right. The walk stops at a
                                    // number ahead in row orgY, at land or a number in the rows
                                    // above, or at an isolated water cell two rows up. cx counts
                                    // the undecided empty cells of row orgY passed on the way, and
                                    // maxX is the last column reached.
                                    for (x = orgX; x < gridDimensionX; x++)
                                    {
                                        if ((x < gridDimensionX - 1 && !currentData[x + 1, orgY].Equals(string.Empty)) ||
                                            (x < gridDimensionX - 1 && (orgHide[x + 1, orgY - 1] == 0 || !currentData[x + 1, orgY - 1].Equals(string.Empty))) ||
                                            (isHide[x, orgY - 1] == 1 || !currentData[x, orgY - 1].Equals(string.Empty)) ||
                                            (x < gridDimensionX - 1 && orgY > 1 && (isHide[x + 1, orgY - 2] == 0 || !currentData[x + 1, orgY - 2].Equals(string.Empty))) ||
                                            (orgY > 1 && (isHide[x, orgY - 2] == 0 || !currentData[x, orgY - 2].Equals(string.Empty))) ||
                                            (orgY > 1 && isHide[x, orgY - 2] == 1 && IsIsolated(0, x, orgY - 2)))
                                            break;

                                        if (isHide[x, orgY] == -1 && currentData[x, orgY].Equals(string.Empty))
                                            cx++;

                                        maxX = x;

                                        if (isHide[x, orgY - 1] == 1)
                                            break;
                                    }

                                    // The same walk to the left; minX is the last column reached.
                                    for (x = orgX - 1; x >= 0; x--)
                                    {
                                        if ((x > 0 && !currentData[x - 1, orgY].Equals(string.Empty)) ||
                                            (x > 0 && (orgHide[x - 1, orgY - 1] == 0 || !currentData[x - 1, orgY - 1].Equals(string.Empty))) ||
                                            (isHide[x, orgY - 1] == 1 || !currentData[x, orgY - 1].Equals(string.Empty)) ||
                                            (x > 0 && orgY > 1 && (isHide[x - 1, orgY - 2] == 0 || !currentData[x - 1, orgY - 2].Equals(string.Empty))) ||
                                            (orgY > 1 && (isHide[x, orgY - 2] == 0 || !currentData[x, orgY - 2].Equals(string.Empty))) ||
                                            (orgY > 1 && isHide[x, orgY - 2] == 1 && IsIsolated(0, x, orgY - 2)))
                                            break;

                                        if (isHide[x, orgY] == -1 && currentData[x, orgY].Equals(string.Empty))
                                            cx++;

                                        minX = x;

                                        if (isHide[x, orgY - 1] == 1)
                                            break;
                                    }

                                    // Only when some room was found but less than the value.
                                    if (cx > 0 && cx < intValue)
                                    {
                                        // A stretch that reaches within three columns of a side is
                                        // dropped when that side strip holds, on any row, a number
                                        // larger than the board height.
                                        if (minX < 3)
                                        {
                                            for (y = 0; y < gridDimensionY; y++)
                                            {
                                                for (x = 0; x <= minX; x++)
                                                {
                                                    if (!currentData[x, y].Equals(string.Empty) && int.Parse(currentData[x, y]) > gridDimensionY)
                                                    {
                                                        cx = 0;
                                                        break;
                                                    }
                                                }

                                                if (cx == 0)
                                                    break;
                                            }
                                        }

                                        if (maxX > gridDimensionX - 4)
                                        {
                                            for (y = 0; y < gridDimensionY; y++)
                                            {
                                                for (x = maxX; x < gridDimensionX; x++)
                                                {
                                                    if (!currentData[x, y].Equals(string.Empty) && int.Parse(currentData[x, y]) > gridDimensionY)
                                                    {
                                                        cx = 0;
                                                        break;
                                                    }
                                                }

                                                if (cx == 0)
                                                    break;
                                            }
                                        }

                                        // Width rule: maxX - minX <= intValue - 2. With a 6, at
                                        // most five cells of row orgY - 1 are recorded, which with
                                        // the number makes six.
                                        if (cx > 0 && minX >= 0 && minX < maxX && maxX - minX <= intValue - 2)
                                        {
                                            for (x = minX; x <= maxX; x++)
                                            {
                                                // A column of the stretch locks the rule when row
                                                // orgY + 1 or row orgY - 3 has a water cell next to
                                                // a cell that is water or that HideLocked reports as
                                                // 4.
                                                if ((isHide[x, orgY + 1] == 1 && x < gridDimensionX - 1 && currentData[x + 1, orgY + 1].Equals(string.Empty) && (isHide[x + 1, orgY + 1] == 1 || HideLocked(x + 1, orgY + 1) == 4)) ||
                                                    (x < gridDimensionX - 1 && isHide[x + 1, orgY + 1] == 1 && currentData[x, orgY + 1].Equals(string.Empty) && (isHide[x, orgY + 1] == 1 || HideLocked(x, orgY + 1) == 4)))
                                                {
                                                    bLocked = true;
                                                    break;
                                                }

                                                if (orgY > 2)
                                                {
                                                    if ((isHide[x, orgY - 3] == 1 && x < gridDimensionX - 1 && currentData[x + 1, orgY - 3].Equals(string.Empty) && (isHide[x + 1, orgY - 3] == 1 || HideLocked(x + 1, orgY - 3) == 4)) ||
                                                        (x < gridDimensionX - 1 && isHide[x + 1, orgY - 3] == 1 && currentData[x, orgY - 3].Equals(string.Empty) && (isHide[x, orgY - 3] == 1 || HideLocked(x, orgY - 3) == 4)))
                                                    {
                                                        bLocked = true;
                                                        break;
                                                    }
                                                }
                                            }

                                            // Record the number, if still undecided, and the whole
                                            // stretch of row orgY - 1 as land, tagged 3510.
                                            if (!bLocked)
                                            {
                                                if (isHide[orgX, orgY] == -1)
                                                    routeData.Add(new int[] { orgX, orgY, 3510 });

                                                for (x = minX; x <= maxX; x++)
                                                    routeData.Add(new int[] { x, orgY - 1, 3510 });

                                                if (routeData.Count == intValue)
                                                    bComplete = true;
                                            }
                                        }
                                    }

                                    // When this case applied but recorded nothing, bLocked stops
                                    // the remaining three cases for this cell.
                                    if (routeData.Count == 0)
                                        bLocked = true;
                                }
                                else
                                    bRange = true;
                            }
                            #endregion

                            if (!bLocked && routeData.Count <= 0)
                            {
                                #region
                                // Row below: tried unless bRange is set, and only when the number
                                // is at least as far from the left and right sides as from the
                                // bottom. HideLocked is compared with 3 here.
                                if (!bRange && orgX >= gridDimensionY - orgY - 1 && gridDimensionX - orgX >= gridDimensionY - orgY)
                                {
                                    int minX, maxX, cx;

                                    minX = maxX = -1;
                                    cx = 0;

                                    for (x = orgX; x < gridDimensionX; x++)
                                    {
                                        if ((x < gridDimensionX - 1 && !currentData[x + 1, orgY].Equals(string.Empty)) ||
                                            (x < gridDimensionX - 1 && (orgHide[x + 1, orgY + 1] == 0 || !currentData[x + 1, orgY + 1].Equals(string.Empty))) ||
                                            (isHide[x, orgY + 1] == 1 || !currentData[x, orgY + 1].Equals(string.Empty)) ||
                                            (x < gridDimensionX - 1 && orgY < gridDimensionY - 2 && (isHide[x + 1, orgY + 2] == 0 || !currentData[x + 1, orgY + 2].Equals(string.Empty))) ||
                                            (orgY < gridDimensionY - 2 && (isHide[x, orgY + 2] == 0 || !currentData[x, orgY + 2].Equals(string.Empty))) ||
                                            (orgY < gridDimensionY - 2 && isHide[x, orgY + 2] == 1 && IsIsolated(0, x, orgY + 2)))
                                            break;

                                        if (isHide[x, orgY] == -1 && currentData[x, orgY].Equals(string.Empty))
                                            cx++;

                                        maxX = x;

                                        if (isHide[x, orgY + 1] == 1)
                                            break;
                                    }

                                    for (x = orgX - 1; x >= 0; x--)
                                    {
                                        if ((x > 0 && !currentData[x - 1, orgY].Equals(string.Empty)) ||
                                            (x > 0 && (orgHide[x - 1, orgY + 1] == 0 || !currentData[x - 1, orgY + 1].Equals(string.Empty))) ||
                                            (isHide[x, orgY + 1] == 1 || !currentData[x, orgY + 1].Equals(string.Empty)) ||
                                            (x > 0 && orgY < gridDimensionY - 2 && (isHide[x - 1, orgY + 2] == 0 || !currentData[x - 1, orgY + 2].Equals(string.Empty))) ||
                                            (orgY < gridDimensionY - 2 && (isHide[x, orgY + 2] == 0 || !currentData[x, orgY + 2].Equals(string.Empty))) ||
                                            (orgY < gridDimensionY - 2 && isHide[x, orgY + 2] == 1 && IsIsolated(0, x, orgY + 2)))
                                            break;

                                        if (isHide[x, orgY] == -1 && currentData[x, orgY].Equals(string.Empty))
                                            cx++;

                                        minX = x;

                                        if (isHide[x, orgY + 1] == 1)
                                            break;
                                    }

                                    if (cx > 0 && cx < intValue)
                                    {
                                        if (minX < 3)
                                        {
                                            for (y = 0; y < gridDimensionY; y++)
                                            {
                                                for (x = 0; x <= minX; x++)
                                                {
                                                    if (!currentData[x, y].Equals(string.Empty) && int.Parse(currentData[x, y]) > gridDimensionY)
                                                    {
                                                        cx = 0;
                                                        break;
                                                    }
                                                }

                                                if (cx == 0)
                                                    break;
                                            }
                                        }

                                        if (maxX > gridDimensionX - 4)
                                        {
                                            for (y = 0; y < gridDimensionY; y++)
                                            {
                                                for (x = maxX; x < gridDimensionX; x++)
                                                {
                                                    if (!currentData[x, y].Equals(string.Empty) && int.Parse(currentData[x, y]) > gridDimensionY)
                                                    {
                                                        cx = 0;
                                                        break;
                                                    }
                                                }

                                                if (cx == 0)
                                                    break;
                                            }
                                        }

                                        if (cx > 0 && minX >= 0 && minX < maxX && maxX - minX <= intValue - 2)
                                        {
                                            for (x = minX; x <= maxX; x++)
                                            {
                                                if ((isHide[x, orgY - 1] == 1 && x < gridDimensionX - 1 && currentData[x + 1, orgY - 1].Equals(string.Empty) && (isHide[x + 1, orgY - 1] == 1 || HideLocked(x + 1, orgY - 1) == 3)) ||
                                                    (x < gridDimensionX - 1 && isHide[x + 1, orgY - 1] == 1 && currentData[x, orgY - 1].Equals(string.Empty) && (isHide[x, orgY - 1] == 1 || HideLocked(x, orgY - 1) == 3)))
                                                {
                                                    bLocked = true;
                                                    break;
                                                }

                                                if (orgY < gridDimensionY - 3)
                                                {
                                                    if ((isHide[x, orgY + 3] == 1 && x < gridDimensionX - 1 && currentData[x + 1, orgY + 3].Equals(string.Empty) && (isHide[x + 1, orgY + 3] == 1 || HideLocked(x + 1, orgY + 3) == 3)) ||
                                                        (x < gridDimensionX - 1 && isHide[x + 1, orgY + 3] == 1 && currentData[x, orgY + 3].Equals(string.Empty) && (isHide[x, orgY + 3] == 1 || HideLocked(x, orgY + 3) == 3)))
                                                    {
                                                        bLocked = true;
                                                        break;
                                                    }
                                                }
                                            }

                                            if (!bLocked)
                                            {
                                                if (isHide[orgX, orgY] == -1)
                                                    routeData.Add(new int[] { orgX, orgY, 3520 });

                                                for (x = minX; x <= maxX; x++)
                                                    routeData.Add(new int[] { x, orgY + 1, 3520 });

                                                if (routeData.Count == intValue)
                                                    bComplete = true;
                                            }
                                        }
                                    }

                                    if (routeData.Count == 0)
                                        bLocked = true;
                                }
                                #endregion
                            }

                            if (!bLocked && routeData.Count <= 0)
                            {
                                #region
                                // Column cases. Values taller than the board stop here and also
                                // skip the right-column case. The left column is tried only in the
                                // left half of the board.
                                if (intValue > gridDimensionY)
                                    bLocked = true;
                                else if (orgX <= gridDimensionX / 2)
                                {
                                    int col;
                                    int minY, maxY, cx;

                                    minY = maxY = -1;
                                    cx = 0;

                                    for (y = orgY; y < gridDimensionY; y++)
                                    {
                                        if ((y < gridDimensionY - 1 && !currentData[orgX, y + 1].Equals(string.Empty)) ||
                                            (y < gridDimensionY - 1 && (orgHide[orgX - 1, y + 1] == 0 || !currentData[orgX - 1, y + 1].Equals(string.Empty))) ||
                                            (isHide[orgX - 1, y] == 1 || !currentData[orgX - 1, y].Equals(string.Empty)) ||
                                            (orgX > 1 && y < gridDimensionY - 1 && (isHide[orgX - 2, y + 1] == 0 || !currentData[orgX - 2, y + 1].Equals(string.Empty))) ||
                                            (orgX > 1 && (isHide[orgX - 2, y] == 0 || !currentData[orgX - 2, y].Equals(string.Empty))) ||
                                            (orgX > 1 && isHide[orgX - 2, y] == 1 && IsIsolated(0, orgX - 2, y)))
                                            break;

                                        if (isHide[orgX, y] == -1 && currentData[orgX, y].Equals(string.Empty))
                                            cx++;

                                        maxY = y;

                                        if (isHide[orgX - 1, y] == 1)
                                            break;
                                    }

                                    for (y = orgY - 1; y >= 0; y--)
                                    {
                                        if ((y > 0 && !currentData[orgX, y - 1].Equals(string.Empty)) ||
                                            (y > 0 && (orgHide[orgX - 1, y - 1] == 0 || !currentData[orgX - 1, y - 1].Equals(string.Empty))) ||
                                            (isHide[orgX - 1, y] == 1 || !currentData[orgX - 1, y].Equals(string.Empty)) ||
                                            (orgX > 1 && y > 0 && (isHide[orgX - 2, y - 1] == 0 || !currentData[orgX - 2, y - 1].Equals(string.Empty))) ||
                                            (orgX > 1 && (isHide[orgX - 2, y] == 0 || !currentData[orgX - 2, y].Equals(string.Empty))) ||
                                            (orgX > 1 && isHide[orgX - 2, y] == 1 && IsIsolated(0, orgX - 2, y)))
                                            break;

                                        if (isHide[orgX, y] == -1 && currentData[orgX, y].Equals(string.Empty))
                                            cx++;

                                        minY = y;

                                        if (isHide[orgX - 1, y] == 1)
                                            break;
                                    }

                                    if (cx > 0 && cx < intValue)
                                    {
                                        if (minY < 3)
                                        {
                                            for (col = 0; col < gridDimensionX; col++)
                                            {
                                                for (y = 0; y <= minY; y++)
                                                {
                                                    if (!currentData[col, y].Equals(string.Empty) && int.Parse(currentData[col, y]) > gridDimensionY)
                                                    {
                                                        cx = 0;
                                                        break;
                                                    }
                                                }

                                                if (cx == 0)
                                                    break;
                                            }
                                        }

                                        if (maxY > gridDimensionY - 4)
                                        {
                                            for (col = 0; col < gridDimensionX; col++)
                                            {
                                                for (y = maxY; y < gridDimensionY; y++)
                                                {
                                                    if (!currentData[col, y].Equals(string.Empty) && int.Parse(currentData[col, y]) > gridDimensionY)
                                                    {
                                                        cx = 0;
                                                        break;
                                                    }
                                                }

                                                if (cx == 0)
                                                    break;
                                            }
                                        }

                                        if (cx > 0 && minY >= 0 && minY < maxY && maxY - minY <= intValue - 2)
                                        {
                                            for (y = minY; y <= maxY; y++)
                                            {
                                                if ((isHide[orgX + 1, y] == 1 && y < gridDimensionY - 1 && currentData[orgX + 1, y + 1].Equals(string.Empty) && (isHide[orgX + 1, y + 1] == 1 || HideLocked(orgX + 1, y + 1) == 2)) ||
                                                    (y < gridDimensionY - 1 && isHide[orgX + 1, y + 1] == 1 && currentData[orgX + 1, y].Equals(string.Empty) && (isHide[orgX + 1, y] == 1 || HideLocked(orgX + 1, y) == 2)))
                                                {
                                                    bLocked = true;
                                                    break;
                                                }

                                                if (orgX > 2)
                                                {
                                                    if ((isHide[orgX - 3, y] == 1 && y < gridDimensionY - 1 && currentData[orgX - 3, y + 1].Equals(string.Empty) && (isHide[orgX - 3, y + 1] == 1 || HideLocked(orgX - 3, y + 1) == 2)) ||
                                                        (y < gridDimensionY - 1 && isHide[orgX - 3, y + 1] == 1 && currentData[orgX - 3, y].Equals(string.Empty) && (isHide[orgX - 3, y] == 1 || HideLocked(orgX - 3, y) == 2)))
                                                    {
                                                        bLocked = true;
                                                        break;
                                                    }
                                                }
                                            }

                                            if (!bLocked)
                                            {
                                                if (isHide[orgX, orgY] == -1)
                                                    routeData.Add(new int[] { orgX, orgY, 3530 });

                                                for (y = minY; y <= maxY; y++)
                                                    routeData.Add(new int[] { orgX - 1, y, 3530 });

                                                if (routeData.Count == intValue)
                                                    bComplete = true;
                                            }
                                        }
                                    }

                                    if (routeData.Count == 0)
                                        bLocked = true;
                                }
                                #endregion
                            }

                            // Right column: no position or value gate, and HideLocked is compared
                            // with 1.
                            if (!bLocked && routeData.Count <= 0)
                            {
                                #region
                                int minY, maxY, cx;

                                minY = maxY = -1;
                                cx = 0;

                                for (y = orgY; y < gridDimensionY; y++)
                                {
                                    if ((y < gridDimensionY - 1 && !currentData[orgX, y + 1].Equals(string.Empty)) ||
                                        (y < gridDimensionY - 1 && (orgHide[orgX + 1, y + 1] == 0 || !currentData[orgX + 1, y + 1].Equals(string.Empty))) ||
                                        (isHide[orgX + 1, y] == 1 || !currentData[orgX + 1, y].Equals(string.Empty)) ||
                                        (orgX < gridDimensionX - 2 && y < gridDimensionY - 1 && (isHide[orgX + 2, y + 1] == 0 || !currentData[orgX + 2, y + 1].Equals(string.Empty))) ||
                                        (orgX < gridDimensionX - 2 && isHide[orgX + 2, y] == 1 && IsIsolated(0, orgX + 2, y)) ||
                                        (orgX < gridDimensionX - 2 && (isHide[orgX + 2, y] == 0 || !currentData[orgX + 2, y].Equals(string.Empty))))
                                        break;

                                    if (isHide[orgX, y] == -1 && currentData[orgX, y].Equals(string.Empty))
                                        cx++;

                                    maxY = y;

                                    if (isHide[orgX + 1, y] == 1)
                                        break;
                                }

                                for (y = orgY - 1; y >= 0; y--)
                                {
                                    if ((y > 0 && !currentData[orgX, y - 1].Equals(string.Empty)) ||
                                        (y > 0 && (orgHide[orgX + 1, y - 1] == 0 || !currentData[orgX + 1, y - 1].Equals(string.Empty))) ||
                                        (isHide[orgX + 1, y] == 1 || !currentData[orgX + 1, y].Equals(string.Empty)) ||
                                        (orgX < gridDimensionX - 2 && y > 0 && (isHide[orgX + 2, y - 1] == 0 || !currentData[orgX + 2, y - 1].Equals(string.Empty))) ||
                                        (orgX < gridDimensionX - 2 && (isHide[orgX + 2, y] == 0 || !currentData[orgX + 2, y].Equals(string.Empty))) ||
                                        (orgX < gridDimensionX - 2 && isHide[orgX + 2, y] == 1 && IsIsolated(0, orgX + 2, y)))
                                        break;

                                    if (isHide[orgX, y] == -1 && currentData[orgX, y].Equals(string.Empty))
                                        cx++;

                                    minY = y;

                                    if (isHide[orgX + 1, y] == 1)
                                        break;
                                }

                                if (cx > 0 && cx < intValue)
                                {
                                    if (minY < 3)
                                    {
                                        for (x = 0; x < gridDimensionX; x++)
                                        {
                                            for (y = 0; y <= minY; y++)
                                            {
                                                if (!currentData[x, y].Equals(string.Empty) && int.Parse(currentData[x, y]) > gridDimensionY)
                                                {
                                                    cx = 0;
                                                    break;
                                                }
                                            }

                                            if (cx == 0)
                                                break;
                                        }
                                    }

                                    if (maxY > gridDimensionY - 4)
                                    {
                                        for (x = 0; x < gridDimensionX; x++)
                                        {
                                            for (y = maxY; y < gridDimensionY; y++)
                                            {
                                                if (!currentData[x, y].Equals(string.Empty) && int.Parse(currentData[x, y]) > gridDimensionY)
                                                {
                                                    cx = 0;
                                                    break;
                                                }
                                            }

                                            if (cx == 0)
                                                break;
                                        }
                                    }

                                    if (cx > 0 && minY >= 0 && minY < maxY && maxY - minY <= intValue - 2)
                                    {
                                        for (y = minY; y <= maxY; y++)
                                        {
                                            if ((isHide[orgX - 1, y] == 1 && y < gridDimensionY - 1 && currentData[orgX - 1, y + 1].Equals(string.Empty) && (isHide[orgX - 1, y + 1] == 1 || HideLocked(orgX - 1, y + 1) == 1)) ||
                                                (y < gridDimensionY - 1 && isHide[orgX - 1, y + 1] == 1 && currentData[orgX - 1, y].Equals(string.Empty) && (isHide[orgX - 1, y] == 1 || HideLocked(orgX - 1, y) == 1)))
                                            {
                                                bLocked = true;
                                                break;
                                            }

                                            if (orgX < gridDimensionX - 3)
                                            {
                                                if ((isHide[orgX + 3, y] == 1 && y < gridDimensionY - 1 && currentData[orgX + 3, y + 1].Equals(string.Empty) && (isHide[orgX + 3, y + 1] == 1 || HideLocked(orgX + 3, y + 1) == 1)) ||
                                                    (y < gridDimensionY - 1 && isHide[orgX + 3, y + 1] == 1 && currentData[orgX + 3, y].Equals(string.Empty) && (isHide[orgX + 3, y] == 1 || HideLocked(orgX + 3, y) == 1)))
                                                {
                                                    bLocked = true;
                                                    break;
                                                }
                                            }
                                        }

                                        if (!bLocked)
                                        {
                                            if (isHide[orgX, orgY] == -1)
                                                routeData.Add(new int[] { orgX, orgY, 3540 });

                                            for (y = minY; y <= maxY; y++)
                                                routeData.Add(new int[] { orgX + 1, y, 3540 });

                                            if (routeData.Count == intValue)
                                                bComplete = true;
                                        }
                                    }
                                }
                                #endregion
                            }
                        }

                        if (routeData.Count > 0 || skipNext)
                            break;
                    }

                    if (routeData.Count > 0 || skipNext)
                        break;
                }

                // Only when the recorded cells add up to exactly the value are their undecided,
                // empty neighbours outside the set returned as water, tagged 3515 to 3518 by side.
                if (bComplete)
                {
                    List<Point> ptList = new List<Point>();

                    for (int i = 0; i < routeData.Count; i++)
                        ptList.Add(new Point(routeData[i][0], routeData[i][1]));

                    for (int i = 0; i < ptList.Count; i++)
                    {
                        x = ptList[i].X;
                        y = ptList[i].Y;

                        if (x > 0 && isHide[x - 1, y] == -1 && currentData[x - 1, y].Equals(string.Empty) && ptList.IndexOf(new Point(x - 1, y)) == -1)
                            lstHide.Add(new int[] { x - 1, y, 3515 });
                        if (x < gridDimensionX - 1 && isHide[x + 1, y] == -1 && currentData[x + 1, y].Equals(string.Empty) && ptList.IndexOf(new Point(x + 1, y)) == -1)
                            lstHide.Add(new int[] { x + 1, y, 3516 });
                        if (y > 0 && isHide[x, y - 1] == -1 && currentData[x, y - 1].Equals(string.Empty) && ptList.IndexOf(new Point(x, y - 1)) == -1)
                            lstHide.Add(new int[] { x, y - 1, 3517 });
                        if (y < gridDimensionY - 1 && isHide[x, y + 1] == -1 && currentData[x, y + 1].Equals(string.Empty) && ptList.IndexOf(new Point(x, y + 1)) == -1)
                            lstHide.Add(new int[] { x, y + 1, 3518 });
                    }
                }
                #endregion
            }
            else if (flags == 7)
            {
                #region
                for (orgY = 0; orgY < gridDimensionY; orgY++)
                {
                    for (orgX = 0; orgX < gridDimensionX; orgX++)
                    {
                        if (currentIndex >= orgX + orgY * gridDimensionX)
                            continue;

                        currentIndex = orgX + orgY * gridDimensionX;

                        if (currentData[orgX, orgY].Equals(string.Empty))
                            continue;

                        // Pattern to the left. There is a number at (orgX - 2, orgY + 1), water
                        // under this number and above the other one, and isolated water above and
                        // below the gap column. The two gap cells (orgX - 1, orgY) and (orgX - 1,
                        // orgY + 1) then become water.
                        if (orgX > 1 && orgY > 0 && orgY < gridDimensionY - 2 &&
                            !currentData[orgX - 2, orgY + 1].Equals(string.Empty) && isHide[orgX, orgY + 1] == 1 &&
                            isHide[orgX - 2, orgY] == 1 && isHide[orgX - 1, orgY - 1] == 1 && isHide[orgX - 1, orgY + 2] == 1 &&
                            IsIsolated(0, orgX - 1, orgY - 1) && IsIsolated(0, orgX - 1, orgY + 2))
                        {
                            lstHide.Add(new int[] { orgX - 1, orgY, 717 });
                            lstHide.Add(new int[] { orgX - 1, orgY + 1, 718 });
                        }

                        // The same pattern to the right.
                        if (orgX < gridDimensionX - 2 && orgY > 0 && orgY < gridDimensionY - 2 &&
                            !currentData[orgX + 2, orgY + 1].Equals(string.Empty) && isHide[orgX, orgY + 1] == 1 &&
                            isHide[orgX + 2, orgY] == 1 && isHide[orgX + 1, orgY - 1] == 1 && isHide[orgX + 1, orgY + 2] == 1 &&
                            IsIsolated(0, orgX + 1, orgY - 1) && IsIsolated(0, orgX + 1, orgY + 2))
                        {
                            lstHide.Add(new int[] { orgX + 1, orgY, 719 });
                            lstHide.Add(new int[] { orgX + 1, orgY + 1, 720 });
                        }

                        if (orgY < gridDimensionY - 2)
                        {
                            // Vertical versions: a number at (orgX ± 1, orgY + 2), with the gap
                            // cells in row orgY + 1.
                            if (orgX > 0 && orgX < gridDimensionX - 2 && !currentData[orgX + 1, orgY + 2].Equals(string.Empty) &&
                                isHide[orgX + 1, orgY] == 1 && isHide[orgX, orgY + 2] == 1 &&
                                isHide[orgX - 1, orgY + 1] == 1 && isHide[orgX + 2, orgY + 1] == 1 &&
                                IsIsolated(0, orgX - 1, orgY + 1) && IsIsolated(0, orgX + 2, orgY + 1))
                            {
                                lstHide.Add(new int[] { orgX, orgY + 1, 721 });
                                lstHide.Add(new int[] { orgX + 1, orgY + 1, 722 });
                            }

                            if (orgX > 1 && orgX < gridDimensionX - 1 && !currentData[orgX - 1, orgY + 2].Equals(string.Empty) &&
                                isHide[orgX - 1, orgY] == 1 && isHide[orgX, orgY + 2] == 1 &&
                                isHide[orgX + 1, orgY + 1] == 1 && isHide[orgX - 2, orgY + 1] == 1 &&
                                IsIsolated(0, orgX + 1, orgY + 1) && IsIsolated(0, orgX - 2, orgY + 1))
                            {
                                lstHide.Add(new int[] { orgX, orgY + 1, 723 });
                                lstHide.Add(new int[] { orgX - 1, orgY + 1, 724 });
                            }
                        }

                        // Stops at the first cell that yields anything; a non-empty routeData on
                        // entry stops it too.
                        if (lstHide.Count > 0 || routeData.Count > 0 || skipNext)
                            break;
                    }

                    if (lstHide.Count > 0 || routeData.Count > 0 || skipNext)
                        break;
                }
                #endregion
            }
            else if (flags == 8)
            {
                #region
                for (orgY = 0; orgY < gridDimensionY; orgY++)
                {
                    for (orgX = 0; orgX < gridDimensionX; orgX++)
                    {
                        if (currentIndex >= orgX + orgY * gridDimensionX)
                            continue;

                        currentIndex = orgX + orgY * gridDimensionX;

                        if (currentData[orgX, orgY].Equals(string.Empty))
                            continue;

                        int intValue = int.Parse(currentData[orgX, orgY]);

                        lstUnHide.Clear();
                        routePath.Clear();
                        routePath.Add(new Point(orgX, orgY));

                        turnOver = 0;
                        // Find the first number whose region is not exactly its value. Every
                        // number in that region goes into lstUnHide and their values are summed
                        // into iTot.
                        GetRoutePath(new Point(orgX, orgY), false);

                        if (routePath.Count == intValue)
                            continue;

                        int iTot = 0;
                        for (int i = 0; i < routePath.Count; i++)
                        {
                            x = routePath[i].X;
                            y = routePath[i].Y;

                            if (!currentData[x, y].Equals(string.Empty))
                            {
                                lstUnHide.Add(new int[] { x, y });
                                iTot += int.Parse(currentData[x, y]);
                            }
                        }

                        // A region more than twice the sum of its numbers is dropped. For example,
                        // 13 cells with numbers 3 and 2 (sum 5) exceed 10, so lstUnHide is cleared
                        // and the scan continues.
                        if (routePath.Count > iTot * 2)
                            lstUnHide.Clear();

                        if (lstUnHide.Count > 0 || skipNext)
                            break;
                    }

                    if (lstUnHide.Count > 0 || skipNext)
                        break;
                }

                // Only regions holding one or two numbers are worked on; with none, the loop body
                // never runs. skipNext also cancels the whole step.
                if (lstUnHide.Count <= 2 && !skipNext)
                {
                    for (int n = 0; n < lstUnHide.Count; n++)
                    {
                        // For each number n, pt1 is built as a candidate island starting with n,
                        // through a series of fallbacks. Each fallback runs only while pt1 is
                        // still smaller than the value. Each one starts over from n plus the cells
                        // within one step of it that CanHide rejects.
                        List<Point> pt1 = new List<Point>();
                        int nX = lstUnHide[n][0];
                        int nY = lstUnHide[n][1];
                        int nValue = int.Parse(currentData[nX, nY]);

                        pt1.Add(new Point(nX, nY));

                        int[] unSel;
                        List<Point> pt2 = new List<Point>();
                        List<Point> pt3 = new List<Point>();
                        List<Point> pt5;
                        Point[] pt6;
                        int hideCnt;

                        // ptList snapshots the region, because routePath is overwritten by the
                        // island searches below.
                        List<Point> ptList = new List<Point>();
                        for (int i = 0; i < routePath.Count; i++)
                            ptList.Add(routePath[i]);

                        // Numbers sharing neither row nor column with n have their island, plus
                        // that island's undecided neighbours, collected in pt2. What remains of
                        // the region without pt2 is put back into routePath.
                        for (int i = 0; i < ptList.Count; i++)
                        {
                            if (currentData[ptList[i].X, ptList[i].Y].Equals(string.Empty))
                                continue;

                            if (nX == ptList[i].X || nY == ptList[i].Y)
                                continue;

                            turnOver = 0;
                            routePath.Clear();

                            routePath.Add(ptList[i]);

                            IslandSize(ptList[i]);

                            for (int j = 0; j < routePath.Count; j++)
                            {
                                x = routePath[j].X;
                                y = routePath[j].Y;

                                pt2.Add(routePath[j]);

                                if (x > 0 && isHide[x - 1, y] == -1)
                                    pt2.Add(new Point(x - 1, y));
                                if (x < gridDimensionX - 1 && isHide[x + 1, y] == -1)
                                    pt2.Add(new Point(x + 1, y));
                                if (y > 0 && isHide[x, y - 1] == -1)
                                    pt2.Add(new Point(x, y - 1));
                                if (y < gridDimensionY - 1 && isHide[x, y + 1] == -1)
                                    pt2.Add(new Point(x, y + 1));
                            }
                        }

                        routePath.Clear();
                        for (int i = 0; i < ptList.Count; i++)
                        {
                            if (pt2.IndexOf(ptList[i]) == -1)
                                routePath.Add(ptList[i]);
                        }

                        for (int i = 0; i < routePath.Count; i++)
                        {
                            x = routePath[i].X;
                            y = routePath[i].Y;

                            // First candidates: cells of the remaining region within one step of
                            // n, diagonals included, that CanHide rejects.
                            if (!CanHide(x, y) && Math.Abs(x - nX) < 2 && Math.Abs(y - nY) < 2)
                                pt1.Add(routePath[i]);
                        }

                        for (int i = 0; i < routePath.Count; i++)
                        {
                            x = routePath[i].X;
                            y = routePath[i].Y;

                            if (x == nX && y == nY)
                            {
                                if (currentData[x, y].Equals(string.Empty))
                                {
                                    if (x > 0 && !currentData[x - 1, y].Equals(string.Empty))
                                        break;

                                    if (x < gridDimensionX - 1 && !currentData[x + 1, y].Equals(string.Empty))
                                        break;

                                    if (y > 0 && !currentData[x, y - 1].Equals(string.Empty))
                                        break;

                                    if (y < gridDimensionY - 1 && !currentData[x, y + 1].Equals(string.Empty))
                                        break;

                                    if (x == 0 || (x > 0 && isHide[x - 1, y] == 1) || (x == gridDimensionX - 1 || (x < gridDimensionX - 1 && isHide[x + 1, y] == 1)))
                                    {
                                        if (pt1.IndexOf(routePath[i]) == -1)
                                            pt1.Add(routePath[i]);
                                    }

                                    if (y == 0 || (y > 0 && isHide[x, y - 1] == 1) || (y == gridDimensionY - 1 || (y < gridDimensionY - 1 && isHide[x, y + 1] == 1)))
                                    {
                                        if (pt1.IndexOf(routePath[i]) == -1)
                                            pt1.Add(routePath[i]);
                                    }
                                }
                            }
                        }

                        // Fallback along n's row. If another cell of that row is land and lies in
                        // the region, add row cells that have water or the board edge above or
                        // below. The walk stops at a number, or at a cell with a number above or
                        // below it.
                        if (pt1.Count < nValue)
                        {
                            pt1.Clear();
                            pt1.Add(new Point(nX, nY));

                            for (int i = 0; i < routePath.Count; i++)
                            {
                                x = routePath[i].X;
                                y = routePath[i].Y;

                                if (!CanHide(x, y) && Math.Abs(x - nX) < 2 && Math.Abs(y - nY) < 2)
                                    pt1.Add(routePath[i]);
                            }

                            for (int m = 0; m < gridDimensionX; m++)
                            {
                                if (m != nX && isHide[m, nY] == 0 && routePath.IndexOf(new Point(m, nY)) != -1)
                                {
                                    for (int i = 0; i < routePath.Count; i++)
                                    {
                                        x = routePath[i].X;
                                        y = routePath[i].Y;

                                        if (y == nY && x != nX)
                                        {
                                            if (!currentData[x, y].Equals(string.Empty) ||
                                                (y > 0 && !currentData[x, y - 1].Equals(string.Empty)) ||
                                                (y < gridDimensionY - 1 && !currentData[x, y + 1].Equals(string.Empty)))
                                                break;

                                            if (y == 0 || (y > 0 && isHide[x, y - 1] == 1) || (y == gridDimensionY - 1 || (y < gridDimensionY - 1 && isHide[x, y + 1] == 1)))
                                            {
                                                if (pt1.IndexOf(routePath[i]) == -1)
                                                    pt1.Add(routePath[i]);
                                            }
                                        }
                                    }

                                    break;
                                }
                            }
                        }

                        // Fallback by the blocked side. With water or the edge above n, take every
                        // region cell among the eight around n except the one straight above. With
                        // water or the edge below, take every one except the one straight below.
                        if (pt1.Count < nValue)
                        {
                            pt1.Clear();
                            pt1.Add(new Point(nX, nY));

                            for (int i = 0; i < routePath.Count; i++)
                            {
                                x = routePath[i].X;
                                y = routePath[i].Y;

                                if (!CanHide(x, y) && Math.Abs(x - nX) < 2 && Math.Abs(y - nY) < 2)
                                    pt1.Add(routePath[i]);
                            }

                            if (nY == 0 || (nY > 0 && isHide[nX, nY - 1] == 1))
                            {
                                if (routePath.IndexOf(new Point(nX - 1, nY - 1)) != -1 && pt1.IndexOf(new Point(nX - 1, nY - 1)) == -1)
                                    pt1.Add(new Point(nX - 1, nY - 1));
                                if (routePath.IndexOf(new Point(nX + 1, nY - 1)) != -1 && pt1.IndexOf(new Point(nX + 1, nY - 1)) == -1)
                                    pt1.Add(new Point(nX + 1, nY - 1));
                                if (routePath.IndexOf(new Point(nX - 1, nY)) != -1 && pt1.IndexOf(new Point(nX - 1, nY)) == -1)
                                    pt1.Add(new Point(nX - 1, nY));
                                if (routePath.IndexOf(new Point(nX + 1, nY)) != -1 && pt1.IndexOf(new Point(nX + 1, nY)) == -1)
                                    pt1.Add(new Point(nX + 1, nY));
                                if (routePath.IndexOf(new Point(nX, nY + 1)) != -1 && pt1.IndexOf(new Point(nX, nY + 1)) == -1)
                                    pt1.Add(new Point(nX, nY + 1));
                                if (routePath.IndexOf(new Point(nX - 1, nY + 1)) != -1 && pt1.IndexOf(new Point(nX - 1, nY + 1)) == -1)
                                    pt1.Add(new Point(nX - 1, nY + 1));
                                if (routePath.IndexOf(new Point(nX + 1, nY + 1)) != -1 && pt1.IndexOf(new Point(nX + 1, nY + 1)) == -1)
                                    pt1.Add(new Point(nX + 1, nY + 1));
                            }
                            else if (nY == gridDimensionY - 1 || (nY < gridDimensionY - 1 && isHide[nX, nY + 1] == 1))
                            {
                                if (routePath.IndexOf(new Point(nX - 1, nY + 1)) != -1 && pt1.IndexOf(new Point(nX - 1, nY + 1)) == -1)
                                    pt1.Add(new Point(nX - 1, nY + 1));
                                if (routePath.IndexOf(new Point(nX + 1, nY + 1)) != -1 && pt1.IndexOf(new Point(nX + 1, nY + 1)) == -1)
                                    pt1.Add(new Point(nX + 1, nY + 1));
                                if (routePath.IndexOf(new Point(nX - 1, nY)) != -1 && pt1.IndexOf(new Point(nX - 1, nY)) == -1)
                                    pt1.Add(new Point(nX - 1, nY));
                                if (routePath.IndexOf(new Point(nX + 1, nY)) != -1 && pt1.IndexOf(new Point(nX + 1, nY)) == -1)
                                    pt1.Add(new Point(nX + 1, nY));
                                if (routePath.IndexOf(new Point(nX, nY - 1)) != -1 && pt1.IndexOf(new Point(nX, nY - 1)) == -1)
                                    pt1.Add(new Point(nX, nY - 1));
                                if (routePath.IndexOf(new Point(nX - 1, nY - 1)) != -1 && pt1.IndexOf(new Point(nX - 1, nY - 1)) == -1)
                                    pt1.Add(new Point(nX - 1, nY - 1));
                                if (routePath.IndexOf(new Point(nX + 1, nY - 1)) != -1 && pt1.IndexOf(new Point(nX + 1, nY - 1)) == -1)
                                    pt1.Add(new Point(nX + 1, nY - 1));
                            }
                        }

                        // ptList now holds the region without pt2 cells; the last two fallbacks
                        // and the trial loop read this snapshot.
                        ptList.Clear();
                        for(int i = 0; i < routePath.Count; i++)
                            ptList.Add(routePath[i]);

                        if (pt1.Count < nValue)
                        {
                            pt1.Clear();
                            pt1.Add(new Point(nX, nY));

                            for (int i = 0; i < routePath.Count; i++)
                            {
                                x = routePath[i].X;
                                y = routePath[i].Y;

                                if (!CanHide(x, y) && Math.Abs(x - nX) < 2 && Math.Abs(y - nY) < 2)
                                    pt1.Add(routePath[i]);
                            }

                            // Add region cells right beside n that are not water and have land
                            // across from them on the other axis, stopping at the first numbered
                            // cell or once pt1 reaches the value.
                            for (int i = 0; i < routePath.Count; i++)
                            {
                                x = routePath[i].X;
                                y = routePath[i].Y;

                                if (x != nX || y != nY)
                                {
                                    if (!currentData[x, y].Equals(string.Empty))
                                        break;

                                    if (isHide[x, y] != 1 && x == nX && (y == nY + 1 || y == nY - 1) && (x > 0 && isHide[x - 1, y] == 0 || x < gridDimensionX - 1 && isHide[x + 1, y] == 0) || (y == nY && (x == nX + 1 || x == nX - 1) && ((y > 0 && isHide[x, y - 1] == 0) || (y < gridDimensionY - 1 && isHide[x, y + 1] == 0)) && pt1.IndexOf(routePath[i]) == -1))
                                        pt1.Add(routePath[i]);

                                    if (pt1.Count == nValue)
                                        break;
                                }
                            }

                            if (pt1.Count < nValue)
                            {
                                pt1.Clear();
                                pt1.Add(new Point(nX, nY));

                                for (int i = 0; i < routePath.Count; i++)
                                {
                                    x = routePath[i].X;
                                    y = routePath[i].Y;

                                    if (x != nX || y != nY)
                                    {
                                        if (!CanHide(x, y) && Math.Abs(x - nX) < 2 && Math.Abs(y - nY) < 2)
                                            pt1.Add(routePath[i]);
                                    }
                                }

                                // Last fallback: walk the snapshot, skipping n and stopping at the
                                // first numbered cell. A cell is kept when water above or below it
                                // (or beside it) joins up through the water walk started next to
                                // it, or when it lies on the board edge near n.
                                for (int i = 0; i < ptList.Count; i++)
                                {
                                    x = ptList[i].X;
                                    y = ptList[i].Y;

                                    if (x == nX && y == nY)
                                        continue;

                                    if (!currentData[x, y].Equals(string.Empty))
                                        break;

                                    if (!(x <= 0 || x - 1 == nX || (currentData[x - 1, y].Equals(string.Empty) &&
                                        (y <= 0 || y - 1 == nY || isHide[x, y - 1] == 1 || isHide[x - 1, y] == 1 || currentData[x - 1, y - 1].Equals(string.Empty)) &&
                                        (y >= gridDimensionY - 1 || y + 1 == nY || isHide[x, y + 1] == 1 || isHide[x - 1, y] == 1 || currentData[x - 1, y + 1].Equals(string.Empty)))))
                                        continue;

                                    if (!(x >= gridDimensionX - 1 || x + 1 == nX || (currentData[x + 1, y].Equals(string.Empty) &&
                                        (y <= 0 || y - 1 == nY || isHide[x, y - 1] == 1 || isHide[x + 1, y] == 1 || currentData[x + 1, y - 1].Equals(string.Empty)) &&
                                        (y >= gridDimensionY - 1 || y + 1 == nY || isHide[x, y + 1] == 1 || isHide[x + 1, y] == 1 || currentData[x + 1, y + 1].Equals(string.Empty)))))
                                        continue;

                                    if (!(y <= 0 || y - 1 == nY || currentData[x, y - 1].Equals(string.Empty)))
                                        continue;

                                    if (!(y >= gridDimensionY - 1 || y + 1 == nY || currentData[x, y + 1].Equals(string.Empty)))
                                        continue;

                                    bool bAdded = false;

                                    if (((y > 0 && isHide[x, y - 1] == 1) || (y < gridDimensionY - 1 && isHide[x, y + 1] == 1)) && pt1.IndexOf(ptList[i]) == -1)
                                    {
                                        if (x > 0)
                                        {
                                            if (isHide[x - 1, y] == 1)
                                            {
                                                // GetRoutePath with true is started from the water
                                                // cell beside the candidate. The candidate is added
                                                // when that walk also reaches the water above or
                                                // below it.
                                                routePath.Clear();
                                                routePath.Add(new Point(x - 1, y));

                                                turnOver = 0;
                                                GetRoutePath(new Point(x - 1, y), true);

                                                if (!((y <= 0 || isHide[x, y - 1] != 1 || routePath.IndexOf(new Point(x, y - 1)) == -1) &&
                                                    (y >= gridDimensionY - 1 || isHide[x, y + 1] != 1 || routePath.IndexOf(new Point(x, y + 1)) == -1 || pt1.IndexOf(ptList[i]) != -1)))
                                                {
                                                    pt1.Add(ptList[i]);
                                                    bAdded = true;
                                                }
                                            }
                                            else if (pt1.IndexOf(ptList[i]) == -1)
                                            {
                                                pt1.Add(ptList[i]);
                                                bAdded = true;
                                            }
                                        }

                                        if (!bAdded && x < gridDimensionX - 1)
                                        {
                                            if (isHide[x + 1, y] == 1)
                                            {
                                                routePath.Clear();
                                                routePath.Add(new Point(x + 1, y));

                                                turnOver = 0;
                                                GetRoutePath(new Point(x + 1, y), true);

                                                if (!((y <= 0 || isHide[x, y - 1] != 1 || routePath.IndexOf(new Point(x, y - 1)) == -1) &&
                                                    (y >= gridDimensionY - 1 || isHide[x, y + 1] != 1 || routePath.IndexOf(new Point(x, y + 1)) == -1 || pt1.IndexOf(ptList[i]) != -1)))
                                                {
                                                    pt1.Add(ptList[i]);
                                                    bAdded = true;
                                                }
                                            }
                                            else if (pt1.IndexOf(ptList[i]) == -1)
                                            {
                                                pt1.Add(ptList[i]);
                                                bAdded = true;
                                            }
                                        }
                                    }

                                    if (bAdded)
                                        continue;

                                    if (((x > 0 && isHide[x - 1, y] == 1) || (x < gridDimensionX - 1 && isHide[x + 1, y] == 1)) && pt1.IndexOf(ptList[i]) == -1)
                                    {
                                        if (y > 0)
                                        {
                                            if (isHide[x, y - 1] == 1)
                                            {
                                                routePath.Clear();
                                                routePath.Add(new Point(x, y - 1));

                                                turnOver = 0;
                                                GetRoutePath(new Point(x, y - 1), true);

                                                if ((x > 0 && isHide[x - 1, y] == 1 && routePath.IndexOf(new Point(x - 1, y)) != -1) ||
                                                    (x < gridDimensionX - 1 && isHide[x + 1, y] == 1 && routePath.IndexOf(new Point(x + 1, y)) != -1 && pt1.IndexOf(ptList[i]) == -1))
                                                    pt1.Add(ptList[i]);
                                            }
                                            else if (pt1.IndexOf(ptList[i]) == -1)
                                                pt1.Add(ptList[i]);
                                        }

                                        if (y < gridDimensionY - 1)
                                        {
                                            if (isHide[x, y + 1] == 1)
                                            {
                                                routePath.Clear();
                                                routePath.Add(new Point(x, y + 1));

                                                turnOver = 0;
                                                GetRoutePath(new Point(x, y + 1), true);

                                                if ((x > 0 && isHide[x - 1, y] == 1 && routePath.IndexOf(new Point(x - 1, y)) != -1) ||
                                                    (x < gridDimensionX - 1 && isHide[x + 1, y] == 1 && routePath.IndexOf(new Point(x + 1, y)) != -1 && pt1.IndexOf(ptList[i]) == -1))
                                                    pt1.Add(ptList[i]);
                                            }
                                            else if (pt1.IndexOf(ptList[i]) == -1)
                                                pt1.Add(ptList[i]);
                                        }
                                    }

                                    // Cells on the outer row or column are added outright when n
                                    // is within two rows or columns of that edge.
                                    if (nY <= 1 && y == 0 && pt1.IndexOf(ptList[i]) == -1)
                                        pt1.Add(ptList[i]);
                                    else if (nY >= gridDimensionY - 2 && y == gridDimensionY - 1 && pt1.IndexOf(ptList[i]) == -1)
                                        pt1.Add(ptList[i]);

                                    if (nX <= 1 && x == 0 && pt1.IndexOf(ptList[i]) == -1)
                                        pt1.Add(ptList[i]);
                                    else if (nX >= gridDimensionX - 2 && x == gridDimensionX - 1 && pt1.IndexOf(ptList[i]) == -1)
                                        pt1.Add(ptList[i]);
                                }
                            }
                        }

                        // unSel records which pt1 cells were undecided, so they can be reset if no
                        // trial is accepted. pt6 keeps their positions because pt1 is reused
                        // below.
                        unSel = new int[pt1.Count];
                        pt6 = new Point[pt1.Count];
                        for (int i = 0; i < pt1.Count; i++)
                        {
                            pt6[i] = pt1[i];
                            if (isHide[pt1[i].X, pt1[i].Y] == -1)
                                unSel[i] = -1;
                            else
                                unSel[i] = 0;
                        }

                        pt5 = new List<Point>();
                        pt3 = new List<Point>();

                        bLocked = false;

                        // Trial each undecided candidate in turn: mark it land and measure n's
                        // island. Go on only if the island has exactly nValue cells and touches no
                        // isolated water cell.
                        for (int i = 0; i < pt1.Count; i++)
                        {
                            if (isHide[pt1[i].X, pt1[i].Y] == -1)
                            {
                                isHide[pt1[i].X, pt1[i].Y] = 0;

                                routePath.Clear();
                                routePath.Add(new Point(nX, nY));

                                turnOver = 0;
                                IslandSize(new Point(nX, nY));
                                if (routePath.Count != nValue)
                                    continue;

                                bLocked = false;
                                for (int j = 0; j < routePath.Count; j++)
                                {
                                    x = routePath[j].X;
                                    y = routePath[j].Y;

                                    if (x > 0 && isHide[x - 1, y] == 1 && IsIsolated(0, x - 1, y))
                                        bLocked = true;
                                    if (x < gridDimensionX - 1 && isHide[x + 1, y] == 1 && IsIsolated(0, x + 1, y))
                                        bLocked = true;
                                    if (y > 0 && isHide[x, y - 1] == 1 && IsIsolated(0, x, y - 1))
                                        bLocked = true;
                                    if (y < gridDimensionY - 1 && isHide[x, y + 1] == 1 && IsIsolated(0, x, y + 1))
                                        bLocked = true;

                                    if (bLocked)
                                        break;
                                }

                                if (bLocked)
                                {
                                    bLocked = false;
                                    isHide[pt1[i].X, pt1[i].Y] = -1;
                                    continue;
                                }

                                // pt3 keeps the trial island. Region cells right beside it that
                                // are still undecided are marked water for the moment and listed
                                // in pt5.
                                pt3.Clear();
                                for (int j = 0; j < routePath.Count; j++)
                                    pt3.Add(routePath[j]);

                                for (int j = 0; j < ptList.Count; j++)
                                {
                                    if (routePath.IndexOf(ptList[j]) != -1)
                                        continue;

                                    x = ptList[j].X;
                                    y = ptList[j].Y;

                                    for (int k = 0; k < routePath.Count; k++)
                                    {
                                        if (routePath[k].X == ptList[j].X)
                                        {
                                            if (Math.Abs(routePath[k].Y - ptList[j].Y) == 1 && isHide[x, y] == -1)
                                            {
                                                isHide[x, y] = 1;

                                                pt5.Add(ptList[j]);
                                            }
                                        }

                                        if (routePath[k].Y == ptList[j].Y)
                                        {
                                            if (Math.Abs(routePath[k].X - ptList[j].X) == 1 && isHide[x, y] == -1)
                                            {
                                                isHide[x, y] = 1;

                                                pt5.Add(ptList[j]);
                                            }
                                        }
                                    }
                                }

                                // With that water in place, the region of the other number must
                                // still be at least its value, which keeps bLocked true and
                                // accepts the trial. When the region is exactly one more than the
                                // value, a tested pt5 cell that CanHide rejects clears bLocked
                                // again. pt5 cells go back to undecided after each check.
                                for (int j = 0; j < lstUnHide.Count; j++)
                                {
                                    if (j != n)
                                    {
                                        routePath.Clear();

                                        routePath.Add(new Point(lstUnHide[j][0], lstUnHide[j][1]));

                                        turnOver = 0;
                                        GetRoutePath(new Point(lstUnHide[j][0], lstUnHide[j][1]), false);

                                        bLocked = false;
                                        if (routePath.Count >= int.Parse(currentData[lstUnHide[j][0], lstUnHide[j][1]]))
                                        {
                                            bLocked = true;

                                            if (routePath.Count == int.Parse(currentData[lstUnHide[j][0], lstUnHide[j][1]]) + 1)
                                            {
                                                for (int k = 1; k < pt5.Count; k++)
                                                {
                                                    if (!CanHide(pt5[k].X, pt5[k].Y))
                                                        bLocked = false;
                                                }
                                            }
                                        }

                                        for (int k = 0; k < pt5.Count; k++)
                                            isHide[pt5[k].X, pt5[k].Y] = -1;

                                        if (bLocked)
                                            break;
                                    }
                                }

                                // The candidate goes back to undecided after every trial, accepted
                                // or not; an accepted one ends the loop.
                                isHide[pt1[i].X, pt1[i].Y] = -1;

                                if (bLocked)
                                    break;
                            }
                        }

                        // Accepted island: its cells are recorded as land with tags 800, 801 and
                        // upward, and the undecided cells around it are collected in pt1.
                        if (bLocked)
                        {
                            hideCnt = 0;

                            pt1.Clear();
                            for (int i = 0; i < pt3.Count; i++)
                            {
                                x = pt3[i].X;
                                y = pt3[i].Y;

                                routeData.Add(new int[3] { x, y, 800 + i });

                                if (x > 0 && isHide[x - 1, y] == -1 && pt3.IndexOf(new Point(x - 1, y)) == -1 && pt1.IndexOf(new Point(x - 1, y)) == -1)
                                    pt1.Add(new Point(x - 1, y));
                                if (x < gridDimensionX - 1 && isHide[x + 1, y] == -1 && pt3.IndexOf(new Point(x + 1, y)) == -1 && pt1.IndexOf(new Point(x + 1, y)) == -1)
                                    pt1.Add(new Point(x + 1, y));
                                if (y > 0 && isHide[x, y - 1] == -1 && pt3.IndexOf(new Point(x, y - 1)) == -1 && pt1.IndexOf(new Point(x, y - 1)) == -1)
                                    pt1.Add(new Point(x, y - 1));
                                if (y < gridDimensionY - 1 && isHide[x, y + 1] == -1 && pt3.IndexOf(new Point(x, y + 1)) == -1 && pt1.IndexOf(new Point(x, y + 1)) == -1)
                                    pt1.Add(new Point(x, y + 1));
                            }

                            // Snapshot isHide, make all those neighbours water, and require that
                            // none of them has an undecided neighbour outside the island that
                            // CanHide rejects. Array.Copy treats two-dimensional arrays as one
                            // flat row-major array and needs equal rank, so isHide0 lines up cell
                            // for cell only while isHide is also maxDim by maxDim.
                            int[,] isHide0 = new int[maxDim, maxDim];
                            Array.Copy(isHide, isHide0, isHide.Length);

                            for (int i = 0; i < pt1.Count; i++)
                                isHide[pt1[i].X, pt1[i].Y] = 1;

                            for (int i = 0; i < pt1.Count; i++)
                            {
                                x = pt1[i].X;
                                y = pt1[i].Y;

                                if (x > 0 && isHide[x - 1, y] == -1 && pt3.IndexOf(new Point(x - 1, y)) == -1 && !CanHide(x - 1, y))
                                {
                                    bLocked = false;
                                    break;
                                }

                                if (x < gridDimensionX - 1 && isHide[x + 1, y] == -1 && pt3.IndexOf(new Point(x + 1, y)) == -1 && !CanHide(x + 1, y))
                                {
                                    bLocked = false;
                                    break;
                                }

                                if (y > 0 && isHide[x, y - 1] == -1 && pt3.IndexOf(new Point(x, y - 1)) == -1 && !CanHide(x, y - 1))
                                {
                                    bLocked = false;
                                    break;
                                }

                                if (y < gridDimensionY - 1 && isHide[x, y + 1] == -1 && pt3.IndexOf(new Point(x, y + 1)) == -1 && !CanHide(x, y + 1))
                                {
                                    bLocked = false;
                                    break;
                                }
                            }

                            Array.Copy(isHide0, isHide, isHide0.Length);

                            if (bLocked)
                            {
                                // Return the neighbours as water, tagged 1800 upward, and stop
                                // after this number.
                                for (int i = 0; i < pt1.Count; i++)
                                {
                                    lstHide.Add(new int[3] { pt1[i].X, pt1[i].Y, 1800 + hideCnt });

                                    hideCnt++;
                                }
                                break;
                            }
                        }

                        // No trial accepted: the candidates that started undecided are set back to
                        // undecided.
                        if (!bLocked)
                        {
                            for (int i = 0; i < unSel.Length; i++)
                            {
                                if (unSel[i] == -1)
                                    isHide[pt6[i].X, pt6[i].Y] = -1;
                            }
                        }
                    }
                }
                #endregion
            }
            else if (flags == 9)
            {
                #region
                lstUnHide.Clear();

                for (orgY = 0; orgY < gridDimensionY; orgY++)
                {
                    for (orgX = 0; orgX < gridDimensionX; orgX++)
                    {
                        if (currentIndex >= orgX + orgY * gridDimensionX)
                            continue;

                        currentIndex = orgX + orgY * gridDimensionX;

                        if (!currentData[orgX, orgY].Equals(string.Empty) || isHide[orgX, orgY] != -1)
                            continue;
                        // Both clauses are false only for the four corners, so only corner cells
                        // go on.
                        if ((orgX != 0 || (orgY != 0 && orgY != gridDimensionY - 1))
                            && (orgX != gridDimensionX - 1 || (orgY != 0 && orgY != gridDimensionY - 1)))
                            continue;

                        // Trial: treat the corner as land, measure its island, then set the corner
                        // back to undecided.
                        isHide[orgX, orgY] = 0;

                        routePath.Clear();
                        routePath.Add(new Point(orgX, orgY));

                        turnOver = 0;
                        IslandSize(new Point(orgX, orgY));

                        isHide[orgX, orgY] = -1;

                        int savVal = 0;
                        int savCnt = 0;
                        int savX = -1;
                        int savY = -1;

                        // Count the numbers in that island, keeping the position and value of the
                        // last one found.
                        for (int i = 0; i < routePath.Count; i++)
                        {
                            if (!currentData[routePath[i].X, routePath[i].Y].Equals(string.Empty))
                            {
                                savX = routePath[i].X;
                                savY = routePath[i].Y;
                                savVal = int.Parse(currentData[savX, savY]);
                                savCnt++;
                            }
                        }

                        // The corner is recorded as land (tag 39) when the island holds exactly
                        // one number and its value equals the island size. A 2 for which
                        // HideLocked1 lists more than one entry is left open.
                        if(savCnt == 1 && savVal == routePath.Count)
                        {
                            #region
                            bLocked = true;
                            if(savVal == 2 && HideLocked1(savX, savY).Count > 1)
                                bLocked = false;

                            if (bLocked)
                            {
                                routeData.Add(new int[]{ orgX, orgY, 39 });
                                break;
                            }
                            #endregion
                        }

                        if (routeData.Count > 0 || skipNext)
                            break;
                    }

                    if (routeData.Count > 0 || skipNext)
                        break;
                }
                #endregion
            }
            else if (flags == 10)
            {
                #region
                for (orgY = 0; orgY < gridDimensionY; orgY++)
                {
                    for (orgX = 0; orgX < gridDimensionX; orgX++)
                    {
                        if (skipNext)
                            break;

                        if (currentIndex >= orgX + orgY * gridDimensionX)
                            continue;

                        currentIndex = orgX + orgY * gridDimensionX;

                        // Only water cells without a number.
                        if (!currentData[orgX, orgY].Equals(string.Empty) || isHide[orgX, orgY] != 1)
                            continue;

                        // Vertical pair: numbers directly above and below this water cell.
                        if (orgY > 0 && orgY < gridDimensionY - 1 && !currentData[orgX, orgY - 1].Equals(string.Empty) && !currentData[orgX, orgY + 1].Equals(string.Empty))
                        {
                            // A 2 paired with a 2, or with a number wider than the board, is
                            // skipped, and this continue also skips the horizontal test for the
                            // same cell.
                            if ((int.Parse(currentData[orgX, orgY - 1]) == 2 && (int.Parse(currentData[orgX, orgY + 1]) == 2 || int.Parse(currentData[orgX, orgY + 1]) > gridDimensionX)) ||
                                (int.Parse(currentData[orgX, orgY + 1]) == 2 && (int.Parse(currentData[orgX, orgY - 1]) == 2 || int.Parse(currentData[orgX, orgY - 1]) > gridDimensionX)))
                                continue;

                            bLocked = false;

                            // Left side: neither left diagonal may be land, and the one or two
                            // cells to the left must be undecided and empty.
                            if (orgX > 0 && isHide[orgX - 1, orgY - 1] != 0 && isHide[orgX - 1, orgY + 1] != 0)
                            {
                                if ((orgX == 1 && isHide[orgX - 1, orgY] == -1 && currentData[orgX - 1, orgY].Equals(string.Empty)) ||
                                    (orgX > 1 && isHide[orgX - 1, orgY] == -1 && isHide[orgX - 2, orgY] == -1 && currentData[orgX - 1, orgY].Equals(string.Empty) && currentData[orgX - 2, orgY].Equals(string.Empty)))
                                {
                                    bLocked = false;

                                    // Trial: make the left cell water and walk from each number.
                                    // If either walk is shorter than its number, or that number's
                                    // diagonal on this side is already water, the cell is not
                                    // marked. The cell goes back to undecided before the result is
                                    // used.
                                    isHide[orgX - 1, orgY] = 1;

                                    routePath.Clear();
                                    routePath.Add(new Point(orgX, orgY - 1));

                                    turnOver = 0;
                                    GetRoutePath(new Point(orgX, orgY - 1), false);

                                    if (routePath.Count < int.Parse(currentData[orgX, orgY - 1]) || isHide[orgX - 1, orgY - 1] == 1)
                                        bLocked = true;

                                    if (!bLocked)
                                    {
                                        routePath.Clear();
                                        routePath.Add(new Point(orgX, orgY + 1));

                                        turnOver = 0;
                                        GetRoutePath(new Point(orgX, orgY + 1), false);

                                        if (routePath.Count < int.Parse(currentData[orgX, orgY + 1]) || isHide[orgX - 1, orgY + 1] == 1)
                                            bLocked = true;
                                    }

                                    isHide[orgX - 1, orgY] = -1;

                                    if (!bLocked)
                                        lstHide.Add(new int[3] { orgX - 1, orgY, 1301 });
                                }
                            }

                            if (orgX < gridDimensionX - 1 && isHide[orgX + 1, orgY - 1] != 0 && isHide[orgX + 1, orgY + 1] != 0)
                            {
                                if ((orgX == gridDimensionX - 2 && isHide[orgX + 1, orgY] == -1 && currentData[orgX + 1, orgY].Equals(string.Empty)) ||
                                    (orgX < gridDimensionX - 2 && isHide[orgX + 1, orgY] == -1 && isHide[orgX + 2, orgY] == -1 && currentData[orgX + 1, orgY].Equals(string.Empty) && currentData[orgX + 2, orgY].Equals(string.Empty)))
                                {
                                    bLocked = false;

                                    isHide[orgX + 1, orgY] = 1;

                                    routePath.Clear();
                                    routePath.Add(new Point(orgX, orgY - 1));

                                    turnOver = 0;
                                    GetRoutePath(new Point(orgX, orgY - 1), false);

                                    if (routePath.Count < int.Parse(currentData[orgX, orgY - 1]) || isHide[orgX + 1, orgY - 1] == 1)
                                        bLocked = true;

                                    if (!bLocked)
                                    {
                                        routePath.Clear();
                                        routePath.Add(new Point(orgX, orgY + 1));

                                        turnOver = 0;
                                        GetRoutePath(new Point(orgX, orgY + 1), false);

                                        if (routePath.Count < int.Parse(currentData[orgX, orgY + 1]) || isHide[orgX + 1, orgY + 1] == 1)
                                            bLocked = true;
                                    }

                                    isHide[orgX + 1, orgY] = -1;

                                    if (!bLocked)
                                        lstHide.Add(new int[3] { orgX + 1, orgY, 1302 });
                                }
                            }
                        }

                        if (orgX > 0 && orgX < gridDimensionX - 1 && !currentData[orgX - 1, orgY].Equals(string.Empty) && !currentData[orgX + 1, orgY].Equals(string.Empty))
                        {
                            if ((int.Parse(currentData[orgX - 1, orgY]) == 2 && (int.Parse(currentData[orgX + 1, orgY]) == 2 || int.Parse(currentData[orgX + 1, orgY]) > gridDimensionY)) ||
                                (int.Parse(currentData[orgX + 1, orgY]) == 2 && (int.Parse(currentData[orgX - 1, orgY]) == 2 || int.Parse(currentData[orgX - 1, orgY]) > gridDimensionY)))
                                continue;

                            bLocked = false;

                            if (orgY > 0 && isHide[orgX - 1, orgY - 1] != 0 && isHide[orgX + 1, orgY - 1] != 0)
                            {
                                if ((orgY == 1 && isHide[orgX, orgY - 1] == -1 && currentData[orgX, orgY - 1].Equals(string.Empty)) ||
                                    (orgY > 1 && isHide[orgX, orgY - 1] == -1 && isHide[orgX, orgY - 2] == -1 && currentData[orgX, orgY - 1].Equals(string.Empty) && currentData[orgX, orgY - 2].Equals(string.Empty)))
                                {
                                    bLocked = false;

                                    isHide[orgX, orgY - 1] = 1;

                                    routePath.Clear();
                                    routePath.Add(new Point(orgX - 1, orgY));

                                    turnOver = 0;
                                    GetRoutePath(new Point(orgX - 1, orgY), false);

                                    if (routePath.Count < int.Parse(currentData[orgX - 1, orgY]) || isHide[orgX - 1, orgY - 1] == 1)
                                        bLocked = true;

                                    if (!bLocked)
                                    {
                                        routePath.Clear();
                                        routePath.Add(new Point(orgX + 1, orgY));

                                        turnOver = 0;
                                        GetRoutePath(new Point(orgX + 1, orgY), false);

                                        if (routePath.Count < int.Parse(currentData[orgX + 1, orgY]) || isHide[orgX + 1, orgY - 1] == 1)
                                            bLocked = true;
                                    }

                                    isHide[orgX, orgY - 1] = -1;

                                    if (!bLocked)
                                        lstHide.Add(new int[3] { orgX, orgY - 1, 1303 });
                                }
                            }

                            if (orgY < gridDimensionY - 1 && isHide[orgX - 1, orgY + 1] != 0 && isHide[orgX + 1, orgY + 1] != 0)
                            {
                                if ((orgY == gridDimensionY - 2 && isHide[orgX, orgY + 1] == -1 && currentData[orgX, orgY + 1].Equals(string.Empty)) ||
                                    (orgY < gridDimensionY - 2 && isHide[orgX, orgY + 1] == -1 && isHide[orgX, orgY + 2] == -1 && currentData[orgX, orgY + 1].Equals(string.Empty) && currentData[orgX, orgY + 2].Equals(string.Empty)))
                                {
                                    bLocked = false;

                                    isHide[orgX, orgY + 1] = 1;

                                    routePath.Clear();
                                    routePath.Add(new Point(orgX - 1, orgY));

                                    turnOver = 0;
                                    GetRoutePath(new Point(orgX - 1, orgY), false);

                                    if (routePath.Count < int.Parse(currentData[orgX - 1, orgY]) || isHide[orgX - 1, orgY + 1] == 1)
                                        bLocked = true;

                                    if (!bLocked)
                                    {
                                        routePath.Clear();
                                        routePath.Add(new Point(orgX + 1, orgY));

                                        turnOver = 0;
                                        GetRoutePath(new Point(orgX + 1, orgY), false);

                                        if (routePath.Count < int.Parse(currentData[orgX + 1, orgY]) || isHide[orgX + 1, orgY + 1] == 1)
                                            bLocked = true;
                                    }

                                    isHide[orgX, orgY + 1] = -1;

                                    if (!bLocked)
                                        lstHide.Add(new int[3] { orgX, orgY + 1, 1304 });
                                }
                            }
                        }

                        if (skipNext)
                            break;
                    }

                    if (skipNext)
                        break;
                }
                #endregion
            }
            else if (flags == 11)
            {
                #region
                for (orgY = 0; orgY < gridDimensionY; orgY++)
                {
                    for (orgX = 0; orgX < gridDimensionX; orgX++)
                    {
                        if (currentIndex >= orgX + orgY * gridDimensionX)
                            continue;

                        currentIndex = orgX + orgY * gridDimensionX;

                        if (!currentData[orgX, orgY].Equals(string.Empty))
                            continue;

                        // Only isolated water cells without a number.
                        if (isHide[orgX, orgY] == 1 && IsIsolated(0, orgX, orgY))
                        {
                            int refX, refY, markX, tag;

                            refX = refY = markX = tag = -1;
                            y = -1;

                            // A left or right border cell with a number above or below it.
                            // (markX, y) is the cell to mark and (refX, refY) is a reference cell.
                            // When both patterns match, the second one's values are kept.
                            if (orgY > 0 && orgY < gridDimensionY - 1 && (!currentData[orgX, orgY - 1].Equals(string.Empty) || !currentData[orgX, orgY + 1].Equals(string.Empty)))
                            {
                                if (orgX == 0)
                                {
                                    if (isHide[orgX + 1, orgY + 1] == 1 && !IsIsolated(0, orgX + 1, orgY + 1) && currentData[orgX + 1, orgY - 1].Equals(string.Empty) && currentData[orgX + 2, orgY].Equals(string.Empty))
                                    {
                                        markX = orgX + 1;
                                        y = orgY;
                                        refX = orgX + 1;
                                        refY = orgY - 1;
                                        tag = 360;
                                    }

                                    if (isHide[orgX + 1, orgY - 1] == 1 && !IsIsolated(0, orgX + 1, orgY - 1) && currentData[orgX + 1, orgY + 1].Equals(string.Empty) && currentData[orgX + 2, orgY].Equals(string.Empty))
                                    {
                                        markX = orgX + 1;
                                        y = orgY;
                                        refX = orgX + 1;
                                        refY = orgY + 1;
                                        tag = 361;
                                    }
                                }
                                else if (orgX == gridDimensionX - 1)
                                {
                                    if (isHide[orgX - 1, orgY + 1] == 1 && !IsIsolated(0, orgX - 1, orgY + 1) && currentData[orgX - 1, orgY - 1].Equals(string.Empty) && currentData[orgX - 2, orgY].Equals(string.Empty))
                                    {
                                        markX = orgX - 1;
                                        y = orgY;
                                        refX = orgX - 1;
                                        refY = orgY - 1;
                                        tag = 362;
                                    }

                                    if (isHide[orgX - 1, orgY - 1] == 1 && !IsIsolated(0, orgX - 1, orgY - 1) && currentData[orgX - 1, orgY + 1].Equals(string.Empty) && currentData[orgX - 2, orgY].Equals(string.Empty))
                                    {
                                        markX = orgX - 1;
                                        y = orgY;
                                        refX = orgX - 1;
                                        refY = orgY + 1;
                                        tag = 363;
                                    }
                                }
                            }

                            if (orgX > 0 && orgX < gridDimensionX - 1 && (!currentData[orgX - 1, orgY].Equals(string.Empty) || !currentData[orgX + 1, orgY].Equals(string.Empty)))
                            {
                                if (orgY == 0)
                                {
                                    if (isHide[orgX + 1, orgY + 1] == 1 && !IsIsolated(0, orgX + 1, orgY + 1) && currentData[orgX - 1, orgY + 1].Equals(string.Empty) && currentData[orgX, orgY + 2].Equals(string.Empty))
                                    {
                                        markX = orgX;
                                        y = orgY + 1;
                                        tag = 364;
                                        refX = orgX - 1;
                                        refY = orgY + 1;
                                    }

                                    if (isHide[orgX - 1, orgY + 1] == 1 && !IsIsolated(0, orgX - 1, orgY + 1) && currentData[orgX + 1, orgY + 1].Equals(string.Empty) && currentData[orgX, orgY + 2].Equals(string.Empty))
                                    {
                                        markX = orgX;
                                        y = orgY + 1;
                                        refX = orgX + 1;
                                        refY = orgY + 1;
                                        tag = 365;
                                    }
                                }
                                else if (orgY == gridDimensionY - 1)
                                {
                                    if (isHide[orgX + 1, orgY - 1] == 1 && !IsIsolated(0, orgX + 1, orgY - 1) && currentData[orgX - 1, orgY - 1].Equals(string.Empty) && currentData[orgX, orgY - 2].Equals(string.Empty))
                                    {
                                        markX = orgX;
                                        y = orgY - 1;
                                        refX = orgX - 1;
                                        refY = orgY - 1;
                                        tag = 366;
                                    }

                                    if (isHide[orgX - 1, orgY - 1] == 1 && !IsIsolated(0, orgX - 1, orgY - 1) && currentData[orgX + 1, orgY - 1].Equals(string.Empty) && currentData[orgX, orgY - 2].Equals(string.Empty))
                                    {
                                        markX = orgX;
                                        y = orgY - 1;
                                        refX = orgX + 1;
                                        refY = orgY - 1;
                                        tag = 367;
                                    }
                                }
                            }

                            // markX and y are always set together, so this means no pattern
                            // matched.
                            if (markX < 0 && y < 0)
                                continue;

                            bLocked = false;

                            // Mark (markX, y) as water when any number on the board has a shortest
                            // path to the reference cell, both ends counted, no longer than its
                            // value. A 4 at (3,2) with reference (1,1) is 3 steps away, which
                            // makes 4 cells with both ends, so it qualifies.
                            for (int i = 0; i < gridDimensionY; i++)
                            {
                                for (int j = 0; j < gridDimensionX; j++)
                                {
                                    if (!currentData[j, i].Equals(string.Empty) &&
                                        Math.Abs(j - refX) + Math.Abs(i - refY) + 1 <= int.Parse(currentData[j, i]))
                                    {
                                        bLocked = true;
                                        break;
                                    }
                                }

                                if (bLocked)
                                    break;
                            }

                            if (bLocked && isHide[markX, y] != 1)
                                lstHide.Add(new int[3] { markX, y, tag });
                        }

                        if (skipNext)
                            break;
                    }

                    if (skipNext)
                        break;
                }
                #endregion
            }
            else if (flags == 12)
            {
                #region
                for (orgY = 0; orgY < gridDimensionY; orgY++)
                {
                    for (orgX = 0; orgX < gridDimensionX; orgX++)
                    {
                        if (currentIndex >= orgX + orgY * gridDimensionX)
                            continue;

                        currentIndex = orgX + orgY * gridDimensionX;

                        if (currentData[orgX, orgY].Equals(string.Empty))
                            continue;

                        int intValue = int.Parse(currentData[orgX, orgY]);

                        int addCnt;
                        addCnt = 0;
                        bool bLocked2;

                        // Top-left corner. The value is orgX + orgY + 1 or + 2, which is equal to
                        // or one more than the cell count of an L-shaped path from here to (0,0).
                        // At (2,3) that path has 6 cells, so 6 or 7 qualify. IsIsolated(3, ...)
                        // must also hold.
                        if (intValue > orgX + orgY && intValue < orgX + orgY + 3 && IsIsolated(3, orgX, orgY))
                        {
                            // bLocked tells whether the path up column orgX and then left along
                            // row 0 is blocked by water, by another number, or by land or numbers
                            // beside it.
                            bLocked = false;
                            for (y = orgY; y >= 0; y--)
                            {
                                if (isHide[orgX, y] == 1 || (y != orgY && !currentData[orgX, y].Equals(string.Empty)))
                                {
                                    bLocked = true;
                                    break;
                                }

                                if ((orgX > 0 && ((y > 0 && y != orgY && isHide[orgX - 1, y] == 0) || !currentData[orgX - 1, y].Equals(string.Empty))) ||
                                    (orgX < gridDimensionX - 1 && ((isHide[orgX + 1, y] == 0 || !currentData[orgX + 1, y].Equals(string.Empty)))))
                                {
                                    bLocked = true;
                                    break;
                                }
                            }

                            for (x = orgX; x >= 0; x--)
                            {
                                if (isHide[x, 0] == 1 || (x != orgX && !currentData[x, 0].Equals(string.Empty)))
                                {
                                    bLocked = true;
                                    break;
                                }

                                if (x != orgX)
                                {
                                    if (isHide[x, 1] == 0 || !currentData[x, 1].Equals(string.Empty))
                                    {
                                        bLocked = true;
                                        break;
                                    }
                                }
                            }

                            // bLocked2 is the same for the other path, left along row orgY and then
                            // up column 0.
                            bLocked2 = false;
                            for (x = orgX; x >= 0; x--)
                            {
                                if (isHide[x, orgY] == 1 || (x != orgX && !currentData[x, orgY].Equals(string.Empty)))
                                {
                                    bLocked2 = true;
                                    break;
                                }
                                if ((orgY > 0 && ((x > 0 && x != orgX && isHide[x, orgY - 1] == 0) || !currentData[x, orgY - 1].Equals(string.Empty))) ||
                                    (orgY < gridDimensionY - 1 && ((isHide[x, orgY + 1] == 0 || !currentData[x, orgY + 1].Equals(string.Empty)))))
                                {
                                    bLocked2 = true;
                                    break;
                                }
                            }

                            for (y = orgY; y >= 0; y--)
                            {
                                if (isHide[0, y] == 1 || (y != orgY && !currentData[0, y].Equals(string.Empty)))
                                {
                                    bLocked2 = true;
                                    break;
                                }
                                if (y != orgY)
                                {
                                    if (isHide[1, y] == 0 || !currentData[1, y].Equals(string.Empty))
                                    {
                                        bLocked2 = true;
                                        break;
                                    }
                                }
                            }

                            // When exactly one of the two paths is open, it goes into lstNext.
                            // Tags count down from 420 and 430 by distance: y 1 with orgY 3 gives
                            // 418.
                            if (!bLocked && bLocked2)
                            {
                                addCnt++;

                                for (y = orgY; y >= 0; y--)
                                    lstNext.Add(new int[3] { orgX, y, 420 + y - orgY });
                                for (x = orgX - 1; x >= 0; x--)
                                    lstNext.Add(new int[3] { x, 0, 430 + x - orgX });
                            }

                            if (bLocked && !bLocked2)
                            {
                                addCnt++;

                                for (x = orgX; x >= 0; x--)
                                    lstNext.Add(new int[3] { x, orgY, 420 + x - orgX });
                                for (y = orgY - 1; y >= 0; y--)
                                    lstNext.Add(new int[3] { 0, y, 430 + y - orgY });
                            }
                        }

                        // Top-right corner: the L path has gridDimensionX - orgX + orgY cells.
                        // With 10 columns at (7,2) that is 5, so 5 or 6 qualify.
                        if (intValue > gridDimensionX - orgX + orgY - 1 && intValue < gridDimensionX - orgX + orgY + 2 && IsIsolated(3, orgX, orgY))
                        {
                            bLocked = false;
                            for (y = orgY; y >= 0; y--)
                            {
                                if (isHide[orgX, y] == 1 || (y != orgY && !currentData[orgX, y].Equals(string.Empty)))
                                {
                                    bLocked = true;
                                    break;
                                }

                                if ((orgX > 0 && (isHide[orgX - 1, y] == 0 || !currentData[orgX - 1, y].Equals(string.Empty))) ||
                                    (orgX < gridDimensionX - 1 && ((y > 0 && y != orgY && isHide[orgX + 1, y] == 0) || !currentData[orgX + 1, y].Equals(string.Empty))))
                                {
                                    bLocked = true;
                                    break;
                                }
                            }

                            for (x = orgX; x < gridDimensionX; x++)
                            {
                                if (isHide[x, 0] == 1 || (x != orgX && !currentData[x, 0].Equals(string.Empty)))
                                {
                                    bLocked = true;
                                    break;
                                }

                                if (x != orgX)
                                {
                                    if (isHide[x, 1] == 0 || !currentData[x, 1].Equals(string.Empty))
                                    {
                                        bLocked = true;
                                        break;
                                    }
                                }
                            }

                            bLocked2 = false;
                            for (x = orgX; x < gridDimensionX; x++)
                            {
                                if (isHide[x, orgY] == 1 || (x != orgX && !currentData[x, orgY].Equals(string.Empty)))
                                {
                                    bLocked2 = true;
                                    break;
                                }
                                if ((orgY > 0 && ((x < gridDimensionX - 1 && x != orgX && isHide[x, orgY - 1] == 0) || !currentData[x, orgY - 1].Equals(string.Empty))) ||
                                    (orgY < gridDimensionY - 1 && ((isHide[x, orgY + 1] == 0 || !currentData[x, orgY + 1].Equals(string.Empty)))))
                                {
                                    bLocked2 = true;
                                    break;
                                }
                            }

                            for (y = orgY; y >= 0; y--)
                            {
                                if (isHide[gridDimensionX - 1, y] == 1 || (y != orgY && !currentData[gridDimensionX - 1, y].Equals(string.Empty)))
                                {
                                    bLocked2 = true;
                                    break;
                                }

                                if (y != orgY)
                                {
                                    if (isHide[gridDimensionX - 2, y] == 0 || !currentData[gridDimensionX - 2, y].Equals(string.Empty))
                                    {
                                        bLocked2 = true;
                                        break;
                                    }
                                }
                            }

                            if (!bLocked && bLocked2)
                            {
                                addCnt++;

                                for (y = orgY; y >= 0; y--)
                                    lstNext.Add(new int[3] { orgX, y, 440 + y - orgY });
                                for (x = orgX + 1; x < gridDimensionX; x++)
                                    lstNext.Add(new int[3] { x, 0, 450 + x - orgX });
                            }

                            if (bLocked && !bLocked2)
                            {
                                addCnt++;

                                for (x = orgX; x < gridDimensionX; x++)
                                    lstNext.Add(new int[3] { x, orgY, 440 + x - orgX });
                                for (y = orgY - 1; y >= 0; y--)
                                    lstNext.Add(new int[3] { gridDimensionX - 1, y, 450 + y - orgY });
                            }
                        }

                        // Bottom-left corner: the L path has gridDimensionY - orgY + orgX cells.
                        if (intValue > gridDimensionY - orgY + orgX - 1 && intValue < gridDimensionY - orgY + orgX + 2 && IsIsolated(3, orgX, orgY))
                        {
                            bLocked = false;
                            for (y = orgY; y < gridDimensionY; y++)
                            {
                                if (isHide[orgX, y] == 1 || (y != orgY && !currentData[orgX, y].Equals(string.Empty)))
                                {
                                    bLocked = true;
                                    break;
                                }

                                if ((orgX > 0 && ((y != orgY && y < gridDimensionY - 1 && isHide[orgX - 1, y] == 0) || !currentData[orgX - 1, y].Equals(string.Empty))) ||
                                    (orgX < gridDimensionX - 1 && (isHide[orgX + 1, y] == 0 || !currentData[orgX + 1, y].Equals(string.Empty))))
                                {
                                    bLocked = true;
                                    break;
                                }
                            }

                            for (x = orgX; x >= 0; x--)
                            {
                                if (isHide[x, gridDimensionY - 1] == 1 || (x != orgX && !currentData[x, gridDimensionY - 1].Equals(string.Empty)))
                                {
                                    bLocked = true;
                                    break;
                                }

                                if (x != orgX)
                                {
                                    if (isHide[x, gridDimensionY - 2] == 0 || !currentData[x, gridDimensionY - 2].Equals(string.Empty))
                                    {
                                        bLocked = true;
                                        break;
                                    }
                                }
                            }

                            bLocked2 = false;
                            for (x = orgX; x >= 0; x--)
                            {
                                if (isHide[x, orgY] == 1 || (x != orgX && !currentData[x, orgY].Equals(string.Empty)))
                                {
                                    bLocked2 = true;
                                    break;
                                }
                                if ((orgY > 0 && (isHide[x, orgY - 1] == 0 || !currentData[x, orgY - 1].Equals(string.Empty))) ||
                                    (orgY < gridDimensionY - 1 && ((x > 0 && x != orgX && isHide[x, orgY + 1] == 0) || !currentData[x, orgY + 1].Equals(string.Empty))))
                                {
                                    bLocked2 = true;
                                    break;
                                }
                            }

                            for (y = orgY; y < gridDimensionY; y++)
                            {
                                if (isHide[0, y] == 1 || (y != orgY && !currentData[0, y].Equals(string.Empty)))
                                {
                                    bLocked2 = true;
                                    break;
                                }
                                if (y != orgY)
                                {
                                    if (isHide[1, y] == 0 || !currentData[1, y].Equals(string.Empty))
                                    {
                                        bLocked2 = true;
                                        break;
                                    }
                                }
                            }

                            if (!bLocked && bLocked2)
                            {
                                addCnt++;
                                for (y = orgY; y < gridDimensionY; y++)
                                    lstNext.Add(new int[3] { orgX, y, 460 + y - orgY });
                                for (x = orgX - 1; x >= 0; x--)
                                    lstNext.Add(new int[3] { x, gridDimensionY - 1, 470 + x - orgX });
                            }

                            if (bLocked && !bLocked2)
                            {
                                addCnt++;

                                for (x = orgX; x >= 0; x--)
                                    lstNext.Add(new int[3] { x, orgY, 460 + x - orgX });
                                for (y = orgY + 1; y < gridDimensionY; y++)
                                    lstNext.Add(new int[3] { 0, y, 470 + y - orgY });
                            }
                        }

                        // Bottom-right corner: the L path has gridDimensionX - orgX +
                        // gridDimensionY - orgY - 1 cells.
                        if (intValue > gridDimensionX - orgX + gridDimensionY - orgY - 2 && intValue < gridDimensionX - orgX + gridDimensionY - orgY + 1 && IsIsolated(3, orgX, orgY))
                        {
                            bLocked = false;
                            for (y = orgY; y < gridDimensionY; y++)
                            {
                                if (isHide[orgX, y] == 1 || (y != orgY && !currentData[orgX, y].Equals(string.Empty)))
                                {
                                    bLocked = true;
                                    break;
                                }

                                if ((orgX > 0 && (isHide[orgX - 1, y] == 0 || !currentData[orgX - 1, y].Equals(string.Empty))) ||
                                    (orgX < gridDimensionX - 1 && ((y != orgY && y < gridDimensionY - 1) && isHide[orgX + 1, y] == 0 || !currentData[orgX + 1, y].Equals(string.Empty))))
                                {
                                    bLocked = true;
                                    break;
                                }
                            }

                            for (x = orgX; x < gridDimensionX; x++)
                            {
                                if (isHide[x, gridDimensionY - 1] == 1 || (x != orgX && !currentData[x, gridDimensionY - 1].Equals(string.Empty)))
                                {
                                    bLocked = true;
                                    break;
                                }

                                if (x != orgX)
                                {
                                    if (isHide[x, gridDimensionY - 2] == 0 || !currentData[x, gridDimensionY - 2].Equals(string.Empty))
                                    {
                                        bLocked = true;
                                        break;
                                    }
                                }
                            }

                            bLocked2 = false;
                            for (x = orgX; x < gridDimensionX; x++)
                            {
                                if (isHide[x, orgY] == 1 || (x != orgX && !currentData[x, orgY].Equals(string.Empty)))
                                {
                                    bLocked2 = true;
                                    break;
                                }
                                if ((orgY > 0 && (isHide[x, orgY - 1] == 0 || !currentData[x, orgY - 1].Equals(string.Empty))) ||
                                    (orgY < gridDimensionY - 1 && ((x < gridDimensionX - 1 && x != orgX && isHide[x, orgY + 1] == 0) || !currentData[x, orgY + 1].Equals(string.Empty))))
                                {
                                    bLocked2 = true;
                                    break;
                                }
                            }

                            for (y = orgY; y < gridDimensionY; y++)
                            {
                                if (isHide[gridDimensionX - 1, y] == 1 || (y != orgY && !currentData[gridDimensionX - 1, y].Equals(string.Empty)))
                                {
                                    bLocked2 = true;
                                    break;
                                }
                                if (y != orgY)
                                {
                                    if (isHide[gridDimensionX - 2, y] == 0 || !currentData[gridDimensionX - 2, y].Equals(string.Empty))
                                    {
                                        bLocked2 = true;
                                        break;
                                    }
                                }
                            }

                            if (!bLocked && bLocked2)
                            {
                                addCnt++;

                                for (y = orgY; y < gridDimensionY; y++)
                                    lstNext.Add(new int[3] { orgX, y, 480 + y - orgY });
                                for (x = orgX + 1; x < gridDimensionX; x++)
                                    lstNext.Add(new int[3] { x, gridDimensionY - 1, 490 + x - orgX });
                            }

                            if (bLocked && !bLocked2)
                            {
                                addCnt++;

                                for (x = orgX; x < gridDimensionX; x++)
                                    lstNext.Add(new int[3] { x, orgY, 480 + x - orgX });
                                for (y = orgY + 1; y < gridDimensionY; y++)
                                    lstNext.Add(new int[3] { gridDimensionX - 1, y, 490 + y - orgY });
                            }
                        }

                        // The paths are recorded as land only when exactly one corner test chose a
                        // path for this cell; addCnt counts corners, not cells.
                        if (addCnt == 1)
                        {
                            for (int i = 0; i < lstNext.Count; i++)
                            {
                                routeData.Add(lstNext[i]);
                            }
                        }

                        if (routeData.Count > 0 || skipNext)
                            break;
                    }

                    if (routeData.Count > 0 || skipNext)
                        break;
                }
                #endregion
            }
            else if (flags == 13)
            {
                #region
                for (orgY = 0; orgY < gridDimensionY; orgY++)
                {
                    for (orgX = 0; orgX < gridDimensionX; orgX++)
                    {
                        if (currentIndex >= orgX + orgY * gridDimensionX)
                            continue;

                        currentIndex = orgX + orgY * gridDimensionX;

                        if (!currentData[orgX, orgY].Equals(string.Empty))
                        {
                            int intValue = int.Parse(currentData[orgX, orgY]);

                            lstUnHide.Clear();

                            if (intValue == 2)
                            {
                                // A 2 beside a corner on the border. The fixed indices 3 and
                                // gridDimension - 4 assume at least four columns and four rows.
                                if ((orgY == 0 || orgY == gridDimensionY - 1) && (orgX == 1 || orgX == gridDimensionX - 2) ||
                                    (orgX == 0 || orgX == gridDimensionX - 1) && (orgY == 1 || orgY == gridDimensionY - 2))
                                {
                                    // A 2 at (1,0) with both cells under it water and the four
                                    // cells of columns 2 and 3 in rows 0 and 1 undecided: (3,0)
                                    // becomes water. The seven lines after this one are the other
                                    // placements.
                                    if (orgY == 0 && orgX == 1 && isHide[0, orgY + 1] == 1 && isHide[1, orgY + 1] == 1 && isHide[2, orgY + 1] == -1 && isHide[3, orgY + 1] == -1 && isHide[2, orgY] == -1 && isHide[3, orgY] == -1)
                                        lstHide.Add(new int[3] { 3, orgY, 2800 });
                                    if (orgY == 0 && orgX == gridDimensionX - 2 && isHide[gridDimensionX - 1, orgY + 1] == 1 && isHide[gridDimensionX - 2, orgY + 1] == 1 && isHide[gridDimensionX - 3, orgY + 1] == -1 && isHide[gridDimensionX - 4, orgY + 1] == -1 && isHide[gridDimensionX - 3, orgY] == -1 && isHide[gridDimensionX - 4, orgY] == -1)
                                        lstHide.Add(new int[3] { gridDimensionX - 4, orgY, 2801 });
                                    if (orgY == gridDimensionY - 1 && orgX == 1 && isHide[0, orgY - 1] == 1 && isHide[1, orgY - 1] == 1 && isHide[2, orgY - 1] == -1 && isHide[3, orgY - 1] == -1 && isHide[2, orgY] == -1 && isHide[3, orgY] == -1)
                                        lstHide.Add(new int[3] { 3, orgY, 2802 });
                                    if (orgY == gridDimensionY - 1 && orgX == gridDimensionX - 2 && isHide[gridDimensionX - 1, orgY - 1] == 1 && isHide[gridDimensionX - 2, orgY - 1] == 1 && isHide[gridDimensionX - 3, orgY - 1] == -1 && isHide[gridDimensionX - 4, orgY - 1] == -1 && isHide[gridDimensionX - 3, orgY] == -1 && isHide[gridDimensionX - 4, orgY] == -1)
                                        lstHide.Add(new int[3] { gridDimensionX - 4, orgY, 2803 });
                                    if (orgX == 0 && orgY == 1 && isHide[orgX + 1, 0] == 1 && isHide[orgX + 1, 1] == 1 && isHide[orgX + 1, 2] == -1 && isHide[orgX + 1, 3] == -1 && isHide[orgX, 2] == -1 && isHide[orgX, 3] == -1)
                                        lstHide.Add(new int[3] { orgX, 3, 2804 });
                                    if (orgX == 0 && orgY == gridDimensionY - 2 && isHide[orgX + 1, gridDimensionY - 1] == 1 && isHide[orgX + 1, gridDimensionY - 2] == 1 && isHide[orgX + 1, gridDimensionY - 3] == -1 && isHide[orgX + 1, gridDimensionY - 4] == -1 && isHide[orgX, gridDimensionY - 3] == -1 && isHide[orgX, gridDimensionY - 4] == -1)
                                        lstHide.Add(new int[3] { orgX, gridDimensionY - 4, 2805 });
                                    if (orgX == gridDimensionX - 1 && orgY == 1 && isHide[orgX - 1, 0] == 1 && isHide[orgX - 1, 1] == 1 && isHide[orgX - 1, 2] == -1 && isHide[orgX - 1, 3] == -1 && isHide[orgX, 2] == -1 && isHide[orgX, 3] == -1)
                                        lstHide.Add(new int[3] { orgX, 3, 2806 });
                                    if (orgX == gridDimensionX - 1 && orgY == gridDimensionY - 2 && isHide[orgX - 1, gridDimensionY - 1] == 1 && isHide[orgX - 1, gridDimensionY - 2] == 1 && isHide[orgX - 1, gridDimensionY - 3] == -1 && isHide[orgX - 1, gridDimensionY - 4] == -1 && isHide[orgX, gridDimensionY - 3] == -1 && isHide[orgX, gridDimensionY - 4] == -1)
                                        lstHide.Add(new int[3] { orgX, gridDimensionY - 4, 2807 });
                                }

                                // HideLocked1 returns direction codes 1 to 4 for this cell,
                                // meaning x + 1, x - 1, y + 1 and y - 1 as in the switch below.
                                List<int> hList = HideLocked1(orgX, orgY);
                                // With two directions, the neighbour whose own HideLocked1 list is
                                // shorter is recorded as land together with the number. The water
                                // around that pair replaces lstHide, which drops any corner entry
                                // added above for this cell. Equal counts record nothing.
                                // routeData is cleared first, so anything it held is discarded.
                                if (hList.Count == 2)
                                {
                                    routeData.Clear();

                                    List<int> h2List = new List<int>();
                                    int gx, gy;

                                    gx = gy = -1;
                                    for (int i = 0; i < hList.Count; i++)
                                    {
                                        switch (hList[i])
                                        {
                                            case 1:
                                                gx = orgX + 1;
                                                gy = orgY;
                                                break;
                                            case 2:
                                                gx = orgX - 1;
                                                gy = orgY;
                                                break;
                                            case 3:
                                                gx = orgX;
                                                gy = orgY + 1;
                                                break;
                                            case 4:
                                                gx = orgX;
                                                gy = orgY - 1;
                                                break;
                                        }

                                        h2List.Add(HideLocked1(gx, gy).Count);
                                    }

                                    if (h2List[0] < h2List[1])
                                    {
                                        if (hList[0] == 1)
                                            routeData.Add(new int[3] { orgX + 1, orgY, 2900 });
                                        else if (hList[0] == 2)
                                            routeData.Add(new int[3] { orgX - 1, orgY, 2901 });
                                        else if (hList[0] == 3)
                                            routeData.Add(new int[3] { orgX, orgY + 1, 2902 });
                                        else if (hList[0] == 4)
                                            routeData.Add(new int[3] { orgX, orgY - 1, 2903 });
                                    }
                                    else if (h2List[0] > h2List[1])
                                    {
                                        if (hList[1] == 1)
                                            routeData.Add(new int[3] { orgX + 1, orgY, 2904 });
                                        else if (hList[1] == 2)
                                            routeData.Add(new int[3] { orgX - 1, orgY, 2905 });
                                        else if (hList[1] == 3)
                                            routeData.Add(new int[3] { orgX, orgY + 1, 2906 });
                                        else if (hList[1] == 4)
                                            routeData.Add(new int[3] { orgX, orgY - 1, 2907 });
                                    }

                                    if (routeData.Count == 1)
                                    {
                                        routeData.Add(new int[3] { orgX, orgY, 2908 });

                                        routePath.Clear();
                                        for (int i = 0; i < routeData.Count; i++)
                                            routePath.Add(new Point(routeData[i][0], routeData[i][1]));

                                        lstHide = CanalAroundIsland();
                                    }
                                }
                                else if (hList.Count == 3)
                                {
                                    // With three directions, the missing one picks the side. An
                                    // undecided diagonal on that side, next to a water diagonal,
                                    // becomes water when the 2 by 2 block beyond it holds no
                                    // number.
                                    if (hList.IndexOf(1) == -1 && isHide[orgX - 1, orgY - 1] == -1 && isHide[orgX - 1, orgY + 1] == 1)
                                    {
                                        if (orgY > 1 && currentData[orgX - 1, orgY - 2].Equals(string.Empty) && currentData[orgX, orgY - 2].Equals(string.Empty) &&
                                            orgX > 1 && currentData[orgX - 2, orgY - 1].Equals(string.Empty) && currentData[orgX - 2, orgY - 2].Equals(string.Empty))
                                        {
                                            lstHide.Add(new int[3] { orgX - 1, orgY - 1, 2930 });
                                        }
                                        else if (orgY < gridDimensionY - 2 && currentData[orgX - 1, orgY + 2].Equals(string.Empty) && currentData[orgX, orgY + 2].Equals(string.Empty) &&
                                            orgX > 1 && currentData[orgX - 2, orgY + 1].Equals(string.Empty) && currentData[orgX - 2, orgY + 2].Equals(string.Empty))
                                        {
                                            lstHide.Add(new int[3] { orgX - 1, orgY + 1, 2931 });
                                        }
                                    }

                                    if (hList.IndexOf(2) == -1 && isHide[orgX + 1, orgY - 1] == -1 && isHide[orgX + 1, orgY + 1] == 1)
                                    {
                                        if (orgY > 1 && currentData[orgX + 1, orgY - 2].Equals(string.Empty) && currentData[orgX, orgY - 2].Equals(string.Empty) &&
                                            orgX < gridDimensionX - 2 && currentData[orgX + 2, orgY - 1].Equals(string.Empty) && currentData[orgX + 2, orgY - 2].Equals(string.Empty))
                                        {
                                            lstHide.Add(new int[3] { orgX + 1, orgY - 1, 2932 });
                                        }
                                        else if (orgY < gridDimensionY - 2 && currentData[orgX + 1, orgY + 2].Equals(string.Empty) && currentData[orgX, orgY + 2].Equals(string.Empty) &&
                                            orgX < gridDimensionX - 2 && currentData[orgX + 2, orgY + 1].Equals(string.Empty) && currentData[orgX + 2, orgY + 2].Equals(string.Empty))
                                        {
                                            lstHide.Add(new int[3] { orgX + 1, orgY + 1, 2933 });
                                        }
                                    }

                                    if (hList.IndexOf(3) == -1 && isHide[orgX + 1, orgY - 1] == -1 && isHide[orgX - 1, orgY - 1] == 1)
                                    {
                                        if (orgY > 1 && currentData[orgX + 1, orgY - 2].Equals(string.Empty) && currentData[orgX, orgY - 2].Equals(string.Empty) && 
                                            orgX < gridDimensionX - 2 && currentData[orgX + 2, orgY - 1].Equals(string.Empty) && currentData[orgX + 2, orgY - 2].Equals(string.Empty))
                                        {
                                            lstHide.Add(new int[3] { orgX + 1, orgY - 1, 2934 });
                                        }
                                        else if (orgY > 1 && currentData[orgX - 1, orgY - 2].Equals(string.Empty) && currentData[orgX - 1, orgY - 2].Equals(string.Empty) &&
                                            orgX > 1 && currentData[orgX - 2, orgY - 1].Equals(string.Empty) && currentData[orgX - 2, orgY - 2].Equals(string.Empty))
                                        {
                                            lstHide.Add(new int[3] { orgX - 1, orgY - 1, 2935 });
                                        }
                                    }

                                    if (hList.IndexOf(4) == -1 && isHide[orgX + 1, orgY + 1] == -1 && isHide[orgX - 1, orgY + 1] == 1)
                                    {
                                        if (orgY < gridDimensionY - 2 && currentData[orgX + 1, orgY + 2].Equals(string.Empty) && currentData[orgX, orgY + 2].Equals(string.Empty) &&
                                            orgX < gridDimensionX - 2 && currentData[orgX + 2, orgY + 1].Equals(string.Empty) && currentData[orgX + 2, orgY + 2].Equals(string.Empty))
                                        {
                                            lstHide.Add(new int[3] { orgX + 1, orgY + 1, 2936 });
                                        }
                                        else if (orgY < gridDimensionY - 2 && currentData[orgX - 1, orgY + 2].Equals(string.Empty) && currentData[orgX, orgY + 2].Equals(string.Empty) &&
                                            orgX > 1 && currentData[orgX - 2, orgY + 1].Equals(string.Empty) && currentData[orgX - 2, orgY + 2].Equals(string.Empty))
                                        {
                                            lstHide.Add(new int[3] { orgX - 1, orgY + 1, 2937 });
                                        }
                                    }
                                }
                            }

                            if (lstHide.Count > 0 || routeData.Count > 0 || skipNext)
                                break;
                        }
                    }

                    if (lstHide.Count > 0 || routeData.Count > 0 || skipNext)
                        break;
                }
                #endregion
            }
            else if (flags == 14)
            {
                #region
                for (orgY = 0; orgY < gridDimensionY; orgY++)
                {
                    for (orgX = 0; orgX < gridDimensionX; orgX++)
                    {
                        if (currentIndex >= orgX + orgY * gridDimensionX)
                            continue;

                        currentIndex = orgX + orgY * gridDimensionX;

                        if (currentData[orgX, orgY].Equals(string.Empty))
                            continue;

                        int intValue = int.Parse(currentData[orgX, orgY]);

                        // Only 4s.
                        if (intValue != 4)
                            continue;

                        // bLocked is reset once per cell, so a lock found in one of the four edge
                        // groups also blocks the groups after it for the same number.
                        bLocked = false;

                        // Bottom edge. The number is in row gridDimensionY - 3 or - 2, and the
                        // island is taken as the 2 by 2 block in those two rows from column orgX.
                        // temp1, temp2 and blockOffset place the water. With 10 rows, orgY 7 and
                        // orgY 8 both give row 6 above the block and rows 7 and 8 in column
                        // orgX + 2.
                        if (orgY == gridDimensionY - 3 || orgY == gridDimensionY - 2)
                        {
                            int temp1, temp2;

                            temp1 = (orgY == gridDimensionY - 3) ? 1 : -1;
                            temp2 = (orgY == gridDimensionY - 3) ? 1 : 2;
                            blockOffset = (orgY == gridDimensionY - 3) ? 0 : -1;

                            // Rightward placement: the number is in column 0, or the two cells to
                            // its left in these rows are water.
                            if (orgX == 0 || (orgX > 0 && orgX < gridDimensionX - 2 && isHide[orgX - 1, orgY] == 1 && isHide[orgX - 1, orgY + temp1] == 1))
                            {
                                // The bottom-row cell under the number must already be water.
                                if (isHide[orgX, gridDimensionY - 1] == 1)
                                {
                                    // No other number may be in the three-wide block from row orgY
                                    // - temp2 to the bottom, and no water may be inside the
                                    // two-wide part between those rows.
                                    for (y6 = orgY - temp2; y6 < gridDimensionY; y6++)
                                    {
                                        for (x = orgX; x < orgX + 3; x++)
                                        {
                                            if (x != orgX || y6 != orgY)
                                            {
                                                if (!currentData[x, y6].Equals(string.Empty))
                                                {
                                                    bLocked = true; break;
                                                }

                                                if (x < orgX + 2 && y6 > orgY - temp2 && y6 < gridDimensionY - 1 && isHide[x, y6] == 1)
                                                {
                                                    bLocked = true; break;
                                                }
                                            }
                                        }

                                        if (bLocked)
                                            break;
                                    }

                                    // The cells to be marked must not be land. When the number is
                                    // in row gridDimensionY - 3, the bottom-row cells under the
                                    // block must not be land either.
                                    if (!bLocked)
                                    {
                                        for (x = orgX; x < orgX + 2; x++)
                                        {
                                            if (isHide[x, orgY - temp2] == 0)
                                            {
                                                bLocked = true;
                                                break;
                                            }
                                        }

                                        if (orgY == gridDimensionY - 3)
                                        {
                                            for (x = orgX; x < orgX + 2; x++)
                                            {
                                                if (isHide[x, gridDimensionY - 1] == 0)
                                                {
                                                    bLocked = true;
                                                    break;
                                                }
                                            }
                                        }

                                        if (!bLocked)
                                        {
                                            for (y = orgY + blockOffset; y < orgY + 2 + blockOffset; y++)
                                            {
                                                if (isHide[orgX + 2, y] == 0)
                                                {
                                                    bLocked = true;
                                                    break;
                                                }
                                            }
                                        }
                                    }

                                    // Mark the row above the block and the column beside it as
                                    // water where not already water.
                                    if (!bLocked)
                                    {
                                        for (x = orgX; x < orgX + 2; x++)
                                        {
                                            if (isHide[x, orgY - temp2] != 1)
                                                lstHide.Add(new int[3] { x, orgY - temp2, 2540 });
                                        }

                                        for (y = orgY + blockOffset; y < orgY + 2 + blockOffset; y++)
                                        {
                                            if (isHide[orgX + 2, y] != 1)
                                                lstHide.Add(new int[3] { orgX + 2, y, 2541 });
                                        }
                                    }
                                }
                            }

                            // The mirror placement, with the block extending left from the number.
                            if (orgX == gridDimensionX - 1 || (orgX < gridDimensionX - 1 && orgX > 1 && isHide[orgX + 1, orgY] == 1 && isHide[orgX + 1, orgY + temp1] == 1))
                            {
                                if (isHide[orgX, gridDimensionY - 1] == 1)
                                {
                                    for (y6 = orgY - temp2; y6 < gridDimensionY; y6++)
                                    {
                                        for (x = orgX; x > orgX - 3; x--)
                                        {
                                            if (x != orgX || y6 != orgY)
                                            {
                                                if (!currentData[x, y6].Equals(string.Empty))
                                                {
                                                    bLocked = true; break;
                                                }

                                                if (x > orgX - 2 && y6 > orgY - temp2 && y6 < gridDimensionY - 1 && isHide[x, y6] == 1)
                                                {
                                                    bLocked = true; break;
                                                }
                                            }
                                        }

                                        if (bLocked)
                                            break;
                                    }

                                    if (!bLocked)
                                    {
                                        for (x = orgX; x > orgX - 2; x--)
                                        {
                                            if (isHide[x, orgY - temp2] == 0)
                                            {
                                                bLocked = true;
                                                break;
                                            }
                                        }

                                        if (orgY == gridDimensionY - 3)
                                        {
                                            for (x = orgX; x > orgX - 2; x--)
                                            {
                                                if (isHide[x, gridDimensionY - 1] == 0)
                                                {
                                                    bLocked = true;
                                                    break;
                                                }
                                            }
                                        }

                                        if (!bLocked)
                                        {
                                            for (y = orgY + blockOffset; y < orgY + 2 + blockOffset; y++)
                                            {
                                                if (isHide[orgX - 2, y] == 0)
                                                {
                                                    bLocked = true;
                                                    break;
                                                }
                                            }
                                        }
                                    }

                                    if (!bLocked)
                                    {
                                        for (x = orgX; x > orgX - 2; x--)
                                        {
                                            if (isHide[x, orgY - temp2] != 1)
                                                lstHide.Add(new int[3] { x, orgY - temp2, 2542 });
                                        }

                                        for (y = orgY + blockOffset; y < orgY + 2 + blockOffset; y++)
                                        {
                                            if (isHide[orgX - 2, y] != 1)
                                                lstHide.Add(new int[3] { orgX - 2, y, 2543 });
                                        }
                                    }
                                }
                            }
                        }

                        // Top edge, numbers in rows 1 and 2: the same layout flipped, with the
                        // water row below the block.
                        if (orgY == 2 || orgY == 1)
                        {
                            int temp1, temp2;

                            temp1 = (orgY == 1) ? 1 : -1;
                            temp2 = (orgY == 1) ? 2 : 1;
                            blockOffset = (orgY == 1) ? 0 : -1;

                            if (orgX == 0 || (orgX > 0 && orgX < gridDimensionX - 2 && isHide[orgX - 1, orgY] == 1 && isHide[orgX - 1, orgY + temp1] == 1))
                            {
                                if (isHide[orgX, 0] == 1)
                                {
                                    for (y6 = 0; y6 <= orgY + temp2; y6++)
                                    {
                                        for (x = orgX; x < orgX + 3; x++)
                                        {
                                            if (x != orgX || y6 != orgY)
                                            {
                                                if (!currentData[x, y6].Equals(string.Empty))
                                                {
                                                    bLocked = true; break;
                                                }

                                                if (x < orgX + 2 && y6 > 0 && y6 < orgY + temp2 && isHide[x, y6] == 1)
                                                {
                                                    bLocked = true; break;
                                                }
                                            }
                                        }

                                        if (bLocked)
                                            break;
                                    }

                                    if (!bLocked)
                                    {
                                        for (x = orgX; x < orgX + 2; x++)
                                        {
                                            if (isHide[x, orgY + temp2] == 0)
                                            {
                                                bLocked = true;
                                                break;
                                            }
                                        }

                                        if (orgY == 2)
                                        {
                                            for (x = orgX; x < orgX + 2; x++)
                                            {
                                                if (isHide[x, 0] == 0)
                                                {
                                                    bLocked = true;
                                                    break;
                                                }
                                            }
                                        }

                                        if (!bLocked)
                                        {
                                            for (y = orgY + blockOffset; y < orgY + 2 + blockOffset; y++)
                                            {
                                                if (isHide[orgX + 2, y] == 0)
                                                {
                                                    bLocked = true;
                                                    break;
                                                }
                                            }
                                        }
                                    }

                                    if (!bLocked)
                                    {
                                        for (x = orgX; x < orgX + 2; x++)
                                        {
                                            if (isHide[x, orgY + temp2] != 1)
                                                lstHide.Add(new int[3] { x, orgY + temp2, 2546 });
                                        }

                                        for (y = orgY + blockOffset; y < orgY + 2 + blockOffset; y++)
                                        {
                                            if (isHide[orgX + 2, y] != 1)
                                                lstHide.Add(new int[3] { orgX + 2, y, 2547 });
                                        }
                                    }
                                }
                            }

                            if (orgX == gridDimensionX - 1 || (orgX < gridDimensionX - 1 && orgX > 1 && isHide[orgX + 1, orgY] == 1 && isHide[orgX + 1, orgY + temp1] == 1))
                            {
                                if (isHide[orgX, 0] == 1)
                                {
                                    for (y6 = 0; y6 <= orgY + temp2; y6++)
                                    {
                                        for (x = orgX; x > orgX - 3; x--)
                                        {
                                            if (x != orgX || y6 != orgY)
                                            {
                                                if (!currentData[x, y6].Equals(string.Empty))
                                                {
                                                    bLocked = true; break;
                                                }

                                                if (x > orgX - 2 && y6 > 0 && y6 < orgY + temp2 && isHide[x, y6] == 1)
                                                {
                                                    bLocked = true; break;
                                                }
                                            }
                                        }

                                        if (bLocked)
                                            break;
                                    }

                                    if (!bLocked)
                                    {
                                        for (x = orgX; x > orgX - 2; x--)
                                        {
                                            if (isHide[x, orgY + temp2] == 0)
                                            {
                                                bLocked = true;
                                                break;
                                            }
                                        }

                                        if (orgY == 2)
                                        {
                                            for (x = orgX; x > orgX - 2; x--)
                                            {
                                                if (isHide[x, 0] == 0)
                                                {
                                                    bLocked = true;
                                                    break;
                                                }
                                            }
                                        }

                                        if (!bLocked)
                                        {
                                            for (y = orgY + blockOffset; y < orgY + 2 + blockOffset; y++)
                                            {
                                                if (isHide[orgX - 2, y] == 0)
                                                {
                                                    bLocked = true;
                                                    break;
                                                }
                                            }
                                        }
                                    }

                                    if (!bLocked)
                                    {
                                        for (x = orgX; x > orgX - 2; x--)
                                        {
                                            if (isHide[x, orgY + temp2] != 1)
                                                lstHide.Add(new int[3] { x, orgY + temp2, 2548 });
                                        }

                                        for (y = orgY + blockOffset; y < orgY + 2 + blockOffset; y++)
                                        {
                                            if (isHide[orgX - 2, y] != 1)
                                                lstHide.Add(new int[3] { orgX - 2, y, 2549 });
                                        }
                                    }
                                }
                            }
                        }

                        // Right edge, numbers in columns gridDimensionX - 3 and - 2: the same
                        // layout turned, with the water column to the left of the block and the
                        // water row under it.
                        if (orgX == gridDimensionX - 3 || orgX == gridDimensionX - 2)
                        {
                            int temp1, temp2;

                            temp1 = (orgX == gridDimensionX - 3) ? 1 : -1;
                            temp2 = (orgX == gridDimensionX - 3) ? 1 : 2;
                            blockOffset = (orgX == gridDimensionX - 3) ? 0 : -1;

                            if (orgY == 0 || (orgY > 0 && orgY < gridDimensionY - 2 && isHide[orgX, orgY - 1] == 1 && isHide[orgX + temp1, orgY - 1] == 1))
                            {
                                if (isHide[gridDimensionX - 1, orgY] == 1)
                                {
                                    for (y6 = orgY; y6 < orgY + 3; y6++)
                                    {
                                        for (x = orgX - temp2; x < gridDimensionX; x++)
                                        {
                                            if (x != orgX || y6 != orgY)
                                            {
                                                if (!currentData[x, y6].Equals(string.Empty))
                                                {
                                                    bLocked = true; break;
                                                }

                                                if (x > orgX - temp2 && x < gridDimensionX - 1 && y6 < orgY + 2 && orgHide[x, y6] == 1)
                                                {
                                                    bLocked = true; break;
                                                }
                                            }
                                        }

                                        if (bLocked)
                                            break;
                                    }

                                    if (!bLocked)
                                    {
                                        for (y = orgY; y < orgY + 2; y++)
                                        {
                                            if (isHide[orgX - temp2, y] == 0)
                                            {
                                                bLocked = true;
                                                break;
                                            }
                                        }

                                        if (orgX == gridDimensionX - 3)
                                        {
                                            for (y = orgY; y < orgY + 2; y++)
                                            {
                                                if (isHide[gridDimensionX - 1, y] == 0)
                                                {
                                                    bLocked = true;
                                                    break;
                                                }
                                            }
                                        }

                                        if (!bLocked)
                                        {
                                            for (x = orgX + blockOffset; x < orgX + 2 + blockOffset; x++)
                                            {
                                                if (isHide[x, orgY + 2] == 0)
                                                {
                                                    bLocked = true;
                                                    break;
                                                }
                                            }
                                        }
                                    }

                                    if (!bLocked)
                                    {
                                        for (y = orgY; y < orgY + 2; y++)
                                        {
                                            if (isHide[orgX - temp2, y] != 1)
                                                lstHide.Add(new int[3] { orgX - temp2, y, 2550 });
                                        }

                                        for (x = orgX + blockOffset; x < orgX + 2 + blockOffset; x++)
                                        {
                                            if (isHide[x, orgY + 2] != 1)
                                                lstHide.Add(new int[3] { x, orgY + 2, 2551 });
                                        }
                                    }
                                }
                            }

                            if (orgY == gridDimensionY - 1 || (orgY < gridDimensionY - 1 && orgY > 1 && isHide[orgX, orgY + 1] == 1 && isHide[orgX + temp1, orgY + 1] == 1))
                            {
                                if (isHide[gridDimensionX - 1, orgY] == 1)
                                {
                                    for (y6 = orgY; y6 > orgY - 3; y6--)
                                    {
                                        for (x = orgX - temp2; x < gridDimensionX; x++)
                                        {
                                            if (x != orgX || y6 != orgY)
                                            {
                                                if (!currentData[x, y6].Equals(string.Empty))
                                                {
                                                    bLocked = true; break;
                                                }

                                                if (x > orgX - temp2 && x < gridDimensionX - 1 && y6 > orgY - 2 && isHide[x, y6] == 1)
                                                {
                                                    bLocked = true; break;
                                                }
                                            }
                                        }

                                        if (bLocked)
                                            break;
                                    }

                                    if (!bLocked)
                                    {
                                        for (y = orgY; y > orgY - 2; y--)
                                        {
                                            if (isHide[orgX - temp2, y] == 0)
                                            {
                                                bLocked = true;
                                                break;
                                            }
                                        }

                                        if (orgX == gridDimensionX - 3)
                                        {
                                            for (y = orgY; y > orgY - 2; y--)
                                            {
                                                if (isHide[gridDimensionX - 1, y] == 0)
                                                {
                                                    bLocked = true;
                                                    break;
                                                }
                                            }
                                        }

                                        if (!bLocked)
                                        {
                                            for (x = orgX + blockOffset; x < orgX + 2 + blockOffset; x++)
                                            {
                                                if (isHide[x, orgY - 2] == 0)
                                                {
                                                    bLocked = true;
                                                    break;
                                                }
                                            }
                                        }
                                    }

                                    if (!bLocked)
                                    {
                                        for (y = orgY; y > orgY - 2; y--)
                                        {
                                            if (isHide[orgX - temp2, y] != 1)
                                                lstHide.Add(new int[3] { orgX - temp2, y, 2552 });
                                        }

                                        for (x = orgX + blockOffset; x < orgX + 2 + blockOffset; x++)
                                        {
                                            if (isHide[x, orgY - 2] != 1)
                                                lstHide.Add(new int[3] { x, orgY - 2, 2553 });
                                        }
                                    }
                                }
                            }
                        }

                        // Left edge, numbers in columns 1 and 2: the mirror of the right-edge
                        // layout.
                        if (orgX == 2 || orgX == 1)
                        {
                            int temp1, temp2;

                            temp1 = (orgX == 1) ? 1 : -1;
                            temp2 = (orgX == 1) ? 2 : 1;
                            blockOffset = (orgX == 1) ? 0 : -1;

                            if (orgY == 0 || (orgY > 0 && orgY < gridDimensionY - 2 && isHide[orgX, orgY - 1] == 1 && isHide[orgX + temp1, orgY - 1] == 1))
                            {
                                if (isHide[0, orgY] == 1)
                                {
                                    for (y6 = orgY; y6 < orgY + 3; y6++)
                                    {
                                        for (x = 0; x <= orgX + temp2; x++)
                                        {
                                            if (x != orgX || y6 != orgY)
                                            {
                                                if (!currentData[x, y6].Equals(string.Empty))
                                                {
                                                    bLocked = true; break;
                                                }

                                                if (x > 0 && x < orgX + temp2 && y6 < orgY + 2 && isHide[x, y6] == 1)
                                                {
                                                    bLocked = true; break;
                                                }
                                            }
                                        }

                                        if (bLocked)
                                            break;
                                    }

                                    if (!bLocked)
                                    {
                                        for (y = orgY; y < orgY + 2; y++)
                                        {
                                            if (isHide[orgX + temp2, y] == 0)
                                            {
                                                bLocked = true;
                                                break;
                                            }
                                        }

                                        if (orgX == 2)
                                        {
                                            for (y = orgY; y < orgY + 2; y++)
                                            {
                                                if (isHide[0, y] == 0)
                                                {
                                                    bLocked = true;
                                                    break;
                                                }
                                            }
                                        }

                                        if (!bLocked)
                                        {
                                            for (x = orgX + blockOffset; x < orgX + 2 + blockOffset; x++)
                                            {
                                                if (isHide[x, orgY + 2] == 0)
                                                {
                                                    bLocked = true;
                                                    break;
                                                }
                                            }
                                        }
                                    }

                                    if (!bLocked)
                                    {
                                        for (y = orgY; y < orgY + 2; y++)
                                        {
                                            if (isHide[orgX + temp2, y] != 1)
                                                lstHide.Add(new int[3] { orgX + temp2, y, 2556 });
                                        }

                                        for (x = orgX + blockOffset; x < orgX + 2 + blockOffset; x++)
                                        {
                                            if (isHide[x, orgY + 2] != 1)
                                                lstHide.Add(new int[3] { x, orgY + 2, 2557 });
                                        }
                                    }
                                }
                            }

                            if (orgY == gridDimensionY - 1 || (orgY < gridDimensionY - 1 && orgY > 1 && isHide[orgX, orgY + 1] == 1 && isHide[orgX + temp1, orgY + 1] == 1))
                            {
                                if (isHide[0, orgY] == 1)
                                {
                                    for (y6 = orgY; y6 > orgY - 3; y6--)
                                    {
                                        for (x = 0; x <= orgX + temp2; x++)
                                        {
                                            if (x != orgX || y6 != orgY)
                                            {
                                                if (!currentData[x, y6].Equals(string.Empty))
                                                {
                                                    bLocked = true; break;
                                                }

                                                if (x > 0 && x < orgX + temp2 && y6 > orgY - 2 && isHide[x, y6] == 1)
                                                {
                                                    bLocked = true; break;
                                                }
                                            }
                                        }

                                        if (bLocked)
                                            break;
                                    }

                                    if (!bLocked)
                                    {
                                        for (y = orgY; y > orgY - 2; y--)
                                        {
                                            if (isHide[orgX + temp2, y] == 0)
                                            {
                                                bLocked = true;
                                                break;
                                            }
                                        }

                                        if (orgX == 2)
                                        {
                                            for (y = orgY; y > orgY - 2; y--)
                                            {
                                                if (isHide[0, y] == 0)
                                                {
                                                    bLocked = true;
                                                    break;
                                                }
                                            }
                                        }

                                        if (!bLocked)
                                        {
                                            for (x = orgX + blockOffset; x < orgX + 2 + blockOffset; x++)
                                            {
                                                if (isHide[x, orgY - 2] == 0)
                                                {
                                                    bLocked = true;
                                                    break;
                                                }
                                            }
                                        }
                                    }

                                    if (!bLocked)
                                    {
                                        for (y = orgY; y > orgY - 2; y--)
                                        {
                                            if (isHide[orgX + temp2, y] != 1)
                                                lstHide.Add(new int[3] { orgX + temp2, y, 2558 });
                                        }

                                        for (x = orgX + blockOffset; x < orgX + 2 + blockOffset; x++)
                                        {
                                            if (isHide[x, orgY - 2] != 1)
                                                lstHide.Add(new int[3] { x, orgY - 2, 2559 });
                                        }
                                    }
                                }
                            }
                        }

                        if (lstHide.Count > 0 || routeData.Count > 0 || skipNext)
                            break;
                    }

                    if (lstHide.Count > 0 || routeData.Count > 0 || skipNext)
                        break;
                }
                #endregion
            }
            else if (flags == 15)
            {
                #region
                for (orgY = 0; orgY < gridDimensionY; orgY++)
                {
                    for (orgX = 0; orgX < gridDimensionX; orgX++)
                    {
                        if (skipNext)
                            break;

                        if (currentIndex >= orgX + orgY * gridDimensionX)
                            continue;

                        currentIndex = orgX + orgY * gridDimensionX;

                        // Only isolated water cells without a number.
                        if (!currentData[orgX, orgY].Equals(string.Empty) || isHide[orgX, orgY] != 1 || !IsIsolated(0, orgX, orgY))
                            continue;

                        // CanHidePath lists candidate cells for this water cell. With three or
                        // more, or when the water cell is on the border, nothing is decided.
                        List<Point> ptList = CanHidePath(new Point(orgX, orgY));

                        if (ptList.Count >= 3 || orgX <= 0 || orgX >= gridDimensionX - 1 || orgY <= 0 || orgY >= gridDimensionY - 1)
                            continue;

                        for (int i = 0; i < ptList.Count; i++)
                        {
                            x = ptList[i].X;
                            y = ptList[i].Y;

                            // Candidates on the border or already water are skipped, which also
                            // keeps every index one step away from the candidate on the grid.
                            if (x == 0 || x == gridDimensionX - 1 || y == 0 || y == gridDimensionY - 1 || isHide[x, y] == 1)
                                continue;

                            // Only candidates with no number on any side.
                            if (y <= 0 || currentData[x, y - 1].Equals(string.Empty))
                            {
                                if (y >= gridDimensionY - 1 || currentData[x, y + 1].Equals(string.Empty))
                                {
                                    if (x <= 0 || currentData[x - 1, y].Equals(string.Empty))
                                    {
                                        if (x >= gridDimensionX - 1 || currentData[x + 1, y].Equals(string.Empty))
                                        {
                                            // Trial: make the candidate water and call
                                            // SizeInformation on each land neighbour; a true
                                            // result rules the candidate out. The candidate goes
                                            // back to undecided right after each call.
                                            if (y > 0 && isHide[x, y - 1] == 0)
                                            {
                                                isHide[x, y] = 1;

                                                bLocked = SizeInformation(x, y - 1);

                                                isHide[x, y] = -1;

                                                if (bLocked)
                                                    continue;
                                            }

                                            if (y < gridDimensionY - 1 && isHide[x, y + 1] == 0)
                                            {
                                                isHide[x, y] = 1;

                                                bLocked = SizeInformation(x, y + 1);

                                                isHide[x, y] = -1;

                                                if (bLocked)
                                                    continue;
                                            }

                                            if (x > 0 && isHide[x - 1, y] == 0)
                                            {
                                                isHide[x, y] = 1;

                                                bLocked = SizeInformation(x - 1, y);

                                                isHide[x, y] = -1;

                                                if (bLocked)
                                                    continue;
                                            }

                                            if (x < gridDimensionX - 1 && isHide[x + 1, y] == 0)
                                            {
                                                isHide[x, y] = 1;

                                                bLocked = SizeInformation(x + 1, y);

                                                isHide[x, y] = -1;

                                                if (bLocked)
                                                    continue;
                                            }

                                            /*
                                             정답가능 리스트 정리
                                                1 2 3
                                                4 x 6
                                                7 8 9
                                             */

                                            if (y != orgY || (y != 0 && (y <= 0 || isHide[x, y - 1] == 1)) || (y != gridDimensionY - 1 && (y >= gridDimensionY - 1 || isHide[x, y + 1] == 1)))
                                            {
                                                if (x != orgX || (x != 0 && (x <= 0 || isHide[x - 1, y] == 1)) || (x != gridDimensionX - 1 && (x >= gridDimensionX - 1 || isHide[x + 1, y] == 1)))
                                                {
                                                    /*정답가능 : 1*/
                                                    if (y != orgY || x >= orgX ||
                                                        ((y <= 0 || isHide[x, y - 1] != 1 || isHide[x - 1, y - 1] != 1) && (y >= gridDimensionY - 1 || isHide[x, y + 1] != 1 || isHide[x - 1, y + 1] != 1)) ||
                                                        (orgX >= gridDimensionX - 1 || !currentData[orgX + 1, orgY].Equals(string.Empty) ||
                                                        (isHide[orgX + 1, orgY] == 0 && (isHide[orgX + 1, orgY] != 0 || orgY >= gridDimensionX - 1 || currentData[orgX + 1, orgY + 1].Equals(string.Empty) || int.Parse(currentData[orgX + 1, orgY + 1]) != 2) &&
                                                        (orgY <= 0 || currentData[orgX + 1, orgY - 1].Equals(string.Empty) || int.Parse(currentData[orgX + 1, orgY - 1]) != 2))))
                                                    {
                                                        /*정답가능 : 2*/
                                                        if (y != orgY || x <= orgX ||
                                                            ((y <= 0 || isHide[x, y - 1] != 1 || isHide[x + 1, y - 1] != 1) && (y >= gridDimensionY - 1 || isHide[x, y + 1] != 1 || isHide[x + 1, y + 1] != 1)) ||
                                                            (orgX <= 0 || !currentData[orgX - 1, orgY].Equals(string.Empty) ||
                                                            (isHide[orgX - 1, orgY] == 0 && (isHide[orgX - 1, orgY] != 0 || orgY >= gridDimensionX - 1 || currentData[orgX - 1, orgY + 1].Equals(string.Empty) || int.Parse(currentData[orgX - 1, orgY + 1]) != 2) &&
                                                            (orgY <= 0 || currentData[orgX - 1, orgY - 1].Equals(string.Empty) || int.Parse(currentData[orgX - 1, orgY - 1]) != 2))))
                                                        {
                                                            /*정답가능 : 3*/
                                                            if (x != orgX || y >= orgY ||
                                                                ((x <= 0 || isHide[x - 1, y] != 1 || isHide[x - 1, y - 1] != 1) && (x >= gridDimensionX - 1 || isHide[x + 1, y] != 1 || isHide[x + 1, y - 1] != 1)) ||
                                                                (orgY >= gridDimensionY - 1 || !currentData[orgX, orgY + 1].Equals(string.Empty) ||
                                                                (isHide[orgX, orgY + 1] == 0 && (isHide[orgX, orgY + 1] != 0 || orgX >= gridDimensionX - 1 || currentData[orgX + 1, orgY + 1].Equals(string.Empty) || int.Parse(currentData[orgX + 1, orgY + 1]) != 2) &&
                                                                (orgX <= 0 || currentData[orgX - 1, orgY + 1].Equals(string.Empty) || int.Parse(currentData[orgX - 1, orgY + 1]) != 2))))
                                                            {
                                                                /*정답가능 : 4*/
                                                                if (x != orgX || y <= orgY ||
                                                                    ((x <= 0 || isHide[x - 1, y] != 1 || isHide[x - 1, y + 1] != 1) && (x >= gridDimensionX - 1 || isHide[x + 1, y] != 1 || isHide[x + 1, y + 1] != 1)) ||
                                                                    (orgY <= 0 || !currentData[orgX, orgY - 1].Equals(string.Empty) ||
                                                                    (isHide[orgX, orgY - 1] == 0 && (isHide[orgX, orgY - 1] != 0 || orgX >= gridDimensionX - 1 || currentData[orgX + 1, orgY - 1].Equals(string.Empty) || int.Parse(currentData[orgX + 1, orgY - 1]) != 2) &&
                                                                    (orgX <= 0 || currentData[orgX - 1, orgY - 1].Equals(string.Empty) || int.Parse(currentData[orgX - 1, orgY - 1]) != 2))))
                                                                {
                                                                    /*정답가능 : 7*/
                                                                    if (y <= 0 || isHide[x, y - 1] != 1 || ((x <= 0 || isHide[x - 1, y - 1] != 1) && (x >= gridDimensionX - 1 || isHide[x + 1, y - 1] != 1)))
                                                                    {
                                                                        // The last four tests reject the candidate when a
                                                                        // side neighbour is water together with one of the
                                                                        // two diagonals flanking that neighbour.
                                                                        if (y >= gridDimensionY - 1 || isHide[x, y + 1] != 1 || ((x <= 0 || isHide[x - 1, y + 1] != 1) && (x >= gridDimensionX - 1 || isHide[x + 1, y + 1] != 1)))
                                                                        {
                                                                            if (x <= 0 || isHide[x - 1, y] != 1 || ((y <= 0 || isHide[x - 1, y - 1] != 1) && (y >= gridDimensionY - 1 || isHide[x - 1, y + 1] != 1)))
                                                                            {
                                                                                if (x >= gridDimensionX - 1 || isHide[x + 1, y] != 1 || ((y <= 0 || isHide[x + 1, y - 1] != 1) && (y >= gridDimensionY - 1 || isHide[x + 1, y + 1] != 1)))
                                                                                {
                                                                                    lstHide.Add(new int[3] { x, y, 1334 });
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Only a single surviving candidate is returned; when two or more survive,
                        // all are dropped.
                        if (lstHide.Count > 1)
                            lstHide.Clear();

                        if (lstHide.Count > 0 || skipNext)
                            break;
                    }

                    if (skipNext || lstHide.Count > 0)
                        break;
                }
                #endregion
            }
            else if (flags == 16)
            {
                #region
                for (orgY = 0; orgY < gridDimensionY; orgY++)
                {
                    for (orgX = 0; orgX < gridDimensionX; orgX++)
                    {
                        if (currentIndex >= orgX + orgY * gridDimensionX)
                            continue;

                        currentIndex = orgX + orgY * gridDimensionX;

                        // Only 2s.
                        if (currentData[orgX, orgY].Equals(string.Empty) || int.Parse(currentData[orgX, orgY]) != 2)
                            continue;

                        // A 2 in column 0 at row 1. If the cells beside it and diagonally above it
                        // in column 1 are water and the diagonal below is undecided, that lower
                        // diagonal becomes water. The other blocks are the same shape at the other
                        // corners.
                        if (orgX == 0)
                        {
                            if (orgY == 1 && isHide[orgX + 1, orgY + 1] == -1)
                            {
                                if (isHide[orgX + 1, orgY] == 1 && isHide[orgX + 1, orgY - 1] == 1)
                                {
                                    lstHide.Add(new int[3] { orgX + 1, orgY + 1, 13000 });
                                }
                            }
                            else if (orgY == gridDimensionY - 2 && isHide[orgX + 1, orgY - 1] == -1 && isHide[orgX + 1, orgY] == 1 && isHide[orgX + 1, orgY + 1] == -1)
                            {
                                lstHide.Add(new int[3] { orgX + 1, orgY - 1, 13100 });
                            }
                        }

                        if (orgX == gridDimensionX - 1)
                        {
                            if (orgY == 1 && isHide[orgX - 1, orgY + 1] == -1)
                            {
                                if (isHide[orgX - 1, orgY] == 1 && isHide[orgX - 1, orgY - 1] == 1)
                                {
                                    lstHide.Add(new int[3] { orgX - 1, orgY + 1, 13200 });
                                }
                            }
                            else if (orgY == gridDimensionY - 2 && isHide[orgX - 1, orgY - 1] == -1 && isHide[orgX - 1, orgY] == 1 && isHide[orgX - 1, orgY + 1] == 1)
                            {
                                lstHide.Add(new int[3] { orgX - 1, orgY - 1, 13300 });
                            }
                        }

                        if (orgY == 0)
                        {
                            if (orgX == 1 && isHide[orgX + 1, orgY + 1] == -1)
                            {
                                if (isHide[orgX, orgY + 1] == 1 && isHide[orgX - 1, orgY + 1] == 1)
                                {
                                    lstHide.Add(new int[3] { orgX + 1, orgY + 1, 13400 });
                                }
                            }
                            else if (orgX == gridDimensionX - 2 && isHide[orgX - 1, orgY + 1] == -1 && isHide[orgX, orgY + 1] == 1 && isHide[orgX + 1, orgY + 1] == 1)
                            {
                                lstHide.Add(new int[3] { orgX - 1, orgY + 1, 13500 });
                            }
                        }

                        if (orgY == gridDimensionY - 1)
                        {
                            if (orgX == 1 && isHide[orgX + 1, orgY - 1] == -1)
                            {
                                if (isHide[orgX, orgY - 1] == 1 && isHide[orgX - 1, orgY - 1] == 1)
                                {
                                    lstHide.Add(new int[3] { orgX + 1, orgY - 1, 13600 });
                                }
                            }
                            else if (orgX == gridDimensionX - 2 && isHide[orgX - 1, orgY - 1] == -1 && isHide[orgX, orgY - 1] == 1 && isHide[orgX + 1, orgY - 1] == -1)
                            {
                                lstHide.Add(new int[3] { orgX - 1, orgY - 1, 13700 });
                            }
                        }

                        if (skipNext || lstHide.Count > 0)
                            break;
                    }

                    if (skipNext || lstHide.Count > 0)
                        break;
                }
                #endregion
            }
            else if (flags == 17)
            {
                #region
                bNext = false;

                for (orgY = 0; orgY < gridDimensionY; orgY++)
                {
                    for (orgX = 0; orgX < gridDimensionX; orgX++)
                    {
                        if (currentIndex >= orgX + orgY * gridDimensionX)
                            continue;

                        currentIndex = orgX + orgY * gridDimensionX;

                        // Only numbers at least three cells in from every edge, and only values
                        // above the board width.
                        if (currentData[orgX, orgY].Equals(string.Empty) || orgX <= 2 || orgX >= gridDimensionX - 3 || orgY <= 2 || orgY >= gridDimensionY - 3)
                            continue;

                        int intValue = int.Parse(currentData[orgX, orgY]);

                        if (intValue <= gridDimensionX)
                            continue;

                        int x2, y2, x3, y3, x4;

                        List<int> fL = new List<int>();
                        List<int> uL = new List<int>();
                        List<int> fR = new List<int>();
                        List<int> uR = new List<int>();

                        // For each row from orgY down to the last-but-one (stopping at another
                        // number in column orgX), walk right and left to see how far a three-row
                        // band centred on that row stays clear. fR and fL keep the right and left
                        // extents for each row.
                        for (y = orgY; y < gridDimensionY - 1; y++)
                        {
                            if (y > orgY && !currentData[orgX, y].Equals(string.Empty))
                                break;

                            x3 = -1;

                            bLocked = false;

                            for (x = orgX; x < gridDimensionX - 1; x++)
                            {
                                // Close to the right edge, any other number above the width
                                // anywhere in columns gridDimensionX - 3 and - 2 stops the walk.
                                if (x == gridDimensionX - 2 || x == gridDimensionX - 3)
                                {
                                    for (y2 = 0; y2 < gridDimensionY; y2++)
                                    {
                                        if (x != orgX || y2 != orgY)
                                        {
                                            if (!currentData[x, y2].Equals(string.Empty) && int.Parse(currentData[x, y2]) > gridDimensionX)
                                            {
                                                bLocked = true; break;
                                            }
                                        }
                                    }

                                    if (bLocked)
                                        break;
                                }

                                if (!currentData[x + 1, y].Equals(string.Empty) ||
                                    (y > 0 && !currentData[x + 1, y - 1].Equals(string.Empty)) ||
                                    !currentData[x + 1, y + 1].Equals(string.Empty))
                                    break;

                                // For a land cell, a true CellShare with this number stops the
                                // walk before this column. Otherwise the column is included and
                                // the walk stops after it.
                                if (orgHide[x + 1, y] == 0)
                                {
                                    if (CellShare(x + 1, y, orgX, orgY))
                                        break;
                                    else
                                        bLocked = true;
                                }

                                if (y > 0 && orgHide[x + 1, y - 1] == 0)
                                {
                                    if (CellShare(x + 1, y - 1, orgX, orgY))
                                        break;
                                    else
                                        bLocked = true;
                                }

                                if (orgHide[x + 1, y + 1] == 0)
                                {
                                    if (CellShare(x + 1, y + 1, orgX, orgY))
                                        break;
                                    else
                                        bLocked = true;
                                }

                                x3 = x;

                                if (bLocked)
                                    break;
                            }

                            if (x3 >= orgX)
                                fR.Add(x3);

                            bLocked = false;

                            x2 = orgX; ;

                            for (x = orgX; x > 0; x--)
                            {
                                if (x == 1 || x == 2)
                                {
                                    for (y2 = 0; y2 < gridDimensionY; y2++)
                                    {
                                        if (x != orgX || y2 != orgY)
                                        {
                                            if (!currentData[x, y2].Equals(string.Empty) && int.Parse(currentData[x, y2]) > gridDimensionX)
                                            {
                                                bLocked = true; break;
                                            }
                                        }
                                    }

                                    if (bLocked)
                                        break;
                                }

                                if (!currentData[x - 1, y].Equals(string.Empty) ||
                                    (y > 0 && !currentData[x - 1, y - 1].Equals(string.Empty)) ||
                                    !currentData[x - 1, y + 1].Equals(string.Empty))
                                    break;

                                if (orgHide[x - 1, y] == 0)
                                {
                                    if (CellShare(x - 1, y, orgX, orgY))
                                        break;
                                    else
                                        bLocked = true;
                                }

                                if (y > 0 && orgHide[x - 1, y - 1] == 0)
                                {
                                    if (CellShare(x - 1, y - 1, orgX, orgY))
                                        break;
                                    else
                                        bLocked = true;
                                }

                                if (orgHide[x - 1, y + 1] == 0)
                                {
                                    if (CellShare(x - 1, y + 1, orgX, orgY))
                                        break;
                                    else
                                        bLocked = true;
                                }

                                x2 = x;

                                if (bLocked)
                                    break;
                            }

                            if (x2 <= orgX)
                                fL.Add(x2);
                        }

                        // x2 is the tightest left extent (the largest of fL, or 0 when none was
                        // found). x3 is the tightest right extent (the smallest of fR, or
                        // gridDimensionX - 1 when none).
                        x2 = 0;
                        for (int i = 0; i < fL.Count; i++)
                        {
                            if (fL[i] > x2)
                                x2 = fL[i];
                        }

                        x3 = gridDimensionX - 1;
                        for (int i = 0; i < fR.Count; i++)
                        {
                            if (fR[i] < x3)
                                x3 = fR[i];
                        }

                        // If the rows below pinch the span to one column, the rows above are
                        // scanned too and the extents are taken again. fL and fR keep the entries
                        // from the downward pass.
                        if (x2 == x3)
                        {
                            for (y = orgY; y > 0; y--)
                            {
                                if (y < orgY && !currentData[orgX, y].Equals(string.Empty))
                                    break;

                                x3 = -1;

                                bLocked = false;

                                for (x = orgX; x < gridDimensionX - 1; x++)
                                {
                                    if (x == gridDimensionX - 2 || x == gridDimensionX - 3)
                                    {
                                        for (y2 = 0; y2 < gridDimensionY; y2++)
                                        {
                                            if (x != orgX || y2 != orgY)
                                            {
                                                if (!currentData[x, y2].Equals(string.Empty) && int.Parse(currentData[x, y2]) > gridDimensionX)
                                                {
                                                    bLocked = true; break;
                                                }
                                            }
                                        }

                                        if (bLocked)
                                            break;
                                    }

                                    if (!currentData[x + 1, y].Equals(string.Empty) ||
                                        !currentData[x + 1, y - 1].Equals(string.Empty) ||
                                        (y < gridDimensionY - 1 && !currentData[x + 1, y + 1].Equals(string.Empty)))
                                        break;

                                    if (orgHide[x + 1, y] == 0)
                                    {
                                        if (CellShare(x + 1, y, orgX, orgY))
                                            break;
                                        else
                                            bLocked = true;
                                    }

                                    if (orgHide[x + 1, y - 1] == 0)
                                    {
                                        if (CellShare(x + 1, y - 1, orgX, orgY))
                                            break;
                                        else
                                            bLocked = true;
                                    }

                                    if (y < gridDimensionY - 1 && orgHide[x + 1, y + 1] == 0)
                                    {
                                        if (CellShare(x + 1, y + 1, orgX, orgY))
                                            break;
                                        else
                                            bLocked = true;
                                    }

                                    x3 = x;

                                    if (bLocked)
                                        break;
                                }

                                if (x3 >= orgX)
                                    fR.Add(x3);

                                bLocked = false;

                                x2 = orgX; ;

                                for (x = orgX; x > 0; x--)
                                {
                                    if (x == 1 || x == 2)
                                    {
                                        for (y2 = 0; y2 < gridDimensionY; y2++)
                                        {
                                            if (x != orgX || y2 != orgY)
                                            {
                                                if (!currentData[x, y2].Equals(string.Empty) && int.Parse(currentData[x, y2]) > gridDimensionX)
                                                {
                                                    bLocked = true; break;
                                                }
                                            }
                                        }

                                        if (bLocked)
                                            break;
                                    }

                                    if (!currentData[x - 1, y].Equals(string.Empty) ||
                                        !currentData[x - 1, y - 1].Equals(string.Empty) ||
                                        (y < gridDimensionY - 1 && !currentData[x - 1, y + 1].Equals(string.Empty)))
                                        break;

                                    if (orgHide[x - 1, y] == 0)
                                    {
                                        if (CellShare(x - 1, y, orgX, orgY))
                                            break;
                                        else
                                            bLocked = true;
                                    }

                                    if (orgHide[x - 1, y - 1] == 0)
                                    {
                                        if (CellShare(x - 1, y - 1, orgX, orgY))
                                            break;
                                        else
                                            bLocked = true;
                                    }

                                    if (y < gridDimensionY - 1 && orgHide[x - 1, y + 1] == 0)
                                    {
                                        if (CellShare(x - 1, y + 1, orgX, orgY))
                                            break;
                                        else
                                            bLocked = true;
                                    }

                                    x2 = x;

                                    if (bLocked)
                                        break;
                                }

                                if (x2 <= orgX)
                                    fL.Add(x2);
                            }

                            x2 = 0;
                            for (int i = 0; i < fL.Count; i++)
                            {
                                if (fL[i] > x2)
                                    x2 = fL[i];
                            }

                            x3 = gridDimensionX - 1;
                            for (int i = 0; i < fR.Count; i++)
                            {
                                if (fR[i] < x3)
                                    x3 = fR[i];
                            }
                        }

                        // For each column from x3 down to x2 (stopping at another number in row
                        // orgY), find the vertical extents the same way. The tightest of them give
                        // y2 and y3.
                        for (x = x3; x >= x2; x--)
                        {
                            if (x != orgX)
                            {
                                if (!currentData[x, orgY].Equals(string.Empty))
                                    break;
                            }

                            y3 = orgY;
                            bLocked = false;

                            for (y = orgY; y < gridDimensionY - 1; y++)
                            {
                                if (y == gridDimensionY - 2 || y == gridDimensionY - 3)
                                {
                                    for (x4 = 0; x4 < gridDimensionX; x4++)
                                    {
                                        if (x4 != orgX || y != orgY)
                                        {
                                            if (!currentData[x4, y].Equals(string.Empty) && int.Parse(currentData[x4, y]) > gridDimensionX)
                                            {
                                                bLocked = true; break;
                                            }
                                        }
                                    }

                                    if (bLocked)
                                        break;
                                }

                                if (!currentData[x, y + 1].Equals(string.Empty) ||
                                    (x > 0 && !currentData[x - 1, y + 1].Equals(string.Empty)) ||
                                    (x < gridDimensionX - 1 && !currentData[x + 1, y + 1].Equals(string.Empty)))
                                    break;

                                if (orgHide[x, y + 1] == 0)
                                {
                                    if (CellShare(x, y + 1, orgX, orgY))
                                        break;
                                    else
                                        bLocked = true;
                                }

                                if (x > 0 && orgHide[x - 1, y + 1] == 0)
                                {
                                    if (CellShare(x - 1, y + 1, orgX, orgY))
                                        break;
                                    else
                                        bLocked = true;
                                }

                                if (x < gridDimensionX - 1 && orgHide[x + 1, y + 1] == 0)
                                {
                                    if (CellShare(x + 1, y + 1, orgX, orgY))
                                        break;
                                    else
                                        bLocked = true;
                                }

                                y3 = y;

                                if (bLocked)
                                    break;
                            }

                            if (y3 >= orgY)
                                uR.Add(y3);

                            bLocked = false;

                            y2 = orgY;

                            for (y = orgY; y > 0; y--)
                            {
                                if (y == 1 || y == 2)
                                {
                                    for (x4 = 0; x4 < gridDimensionX; x4++)
                                    {
                                        if (x4 != orgX || y != orgY)
                                        {
                                            if (!currentData[x4, y].Equals(string.Empty) && int.Parse(currentData[x4, y]) > gridDimensionX)
                                            {
                                                bLocked = true; break;
                                            }
                                        }
                                    }

                                    if (bLocked)
                                        break;
                                }

                                if (!currentData[x, y - 1].Equals(string.Empty) ||
                                    (x > 0 && !currentData[x - 1, y - 1].Equals(string.Empty)) ||
                                    (x < gridDimensionX - 1 && !currentData[x + 1, y - 1].Equals(string.Empty)))
                                    break;

                                if (orgHide[x, y - 1] == 0)
                                {
                                    if (CellShare(x, y - 1, orgX, orgY))
                                        break;
                                    else
                                        bLocked = true;
                                }

                                if (x > 0 && orgHide[x - 1, y - 1] == 0)
                                {
                                    if (CellShare(x - 1, y - 1, orgX, orgY))
                                        break;
                                    else
                                        bLocked = true;
                                }

                                if (x < gridDimensionX - 1 && orgHide[x + 1, y - 1] == 0)
                                {
                                    if (CellShare(x + 1, y - 1, orgX, orgY))
                                        break;
                                    else
                                        bLocked = true;
                                }

                                y2 = y;

                                if (bLocked)
                                    break;
                            }

                            if (y2 <= orgY)
                                uL.Add(y2);
                        }

                        y2 = 0;
                        for (int i = 0; i < uL.Count; i++)
                        {
                            if (uL[i] > y2)
                                y2 = uL[i];
                        }

                        y3 = gridDimensionY - 1;
                        for (int i = 0; i < uR.Count; i++)
                        {
                            if (uR[i] < y3)
                                y3 = uR[i];
                        }

                        // The rectangle x2..x3 by y2..y3 is only considered when it has width and
                        // height beyond one cell.
                        if (x3 - x2 > 0 && y3 - y2 > 0)
                        {
                            // loopCnt ends as (x3 - x2 + 1) * (y3 - y2 + 1), the cell count of the
                            // rectangle.
                            int loopCnt = 0;

                            for (y = y2; y <= y3; y++)
                            {
                                for (x = x2; x <= x3; x++)
                                {
                                    loopCnt++;
                                }
                            }

                            // The range uses integer division. For a 15 it is 7 to 10 cells, so a
                            // 3 by 3 rectangle qualifies. Every cell of the rectangle not yet land
                            // is then recorded, tagged 190 upward.
                            if (loopCnt <= intValue * 2 / 3 && loopCnt >= intValue / 2)
                            {
                                loopCnt = 0;

                                for (y = y2; y <= y3; y++)
                                {
                                    for (x = x2; x <= x3; x++)
                                    {
                                        if (isHide[x, y] != 0)
                                        {
                                            routeData.Add(new int[3] { x, y, 190 + loopCnt });
                                            loopCnt++;
                                            bNext = true;
                                        }
                                    }
                                }
                            }
                        }

                        if (bNext || skipNext)
                            break;
                    }

                    if (bNext || skipNext)
                        break;
                }
                #endregion
            }
            else if (flags == 18)
            {
                #region
                bNext = false;

                for (orgY = 0; orgY < gridDimensionY; orgY++)
                {
                    for (orgX = 0; orgX < gridDimensionX; orgX++)
                    {
                        if (currentIndex >= orgX + orgY * gridDimensionX)
                            continue;

                        currentIndex = orgX + orgY * gridDimensionX;

                        if (currentData[orgX, orgY].Equals(string.Empty))
                            continue;

                        int intValue = int.Parse(currentData[orgX, orgY]);

                        if (intValue != 5)
                            continue;

                        List<Point> ptList = new List<Point>();

                        // A 5 on a cell diagonally next to a corner, for example (1,1).
                        if (orgX == 1 || orgX == gridDimensionX - 2)
                        {
                            if (orgY == 1 || orgY == gridDimensionY - 2)
                            {
                                List<int[]> lstPath1;

                                // Candidates are the number and the cells of its 3 by 3 block that
                                // are not water, hold no number, and pass the neighbour-number
                                // tests below.
                                for (y = orgY - 1; y <= orgY + 1; y++)
                                {
                                    for (x = orgX - 1; x <= orgX + 1; x++)
                                    {
                                        if (orgX == x && orgY == y)
                                            ptList.Add(new Point(x, y));
                                        else
                                        {
                                            if (isHide[x, y] != 1 && currentData[x, y].Equals(string.Empty))
                                            {
                                                if (x <= 0 || orgX == x - 1 || orgY == y || currentData[x - 1, y].Equals(string.Empty))
                                                {
                                                    if (x >= gridDimensionX - 1 || orgX == x + 1 || orgY == y || currentData[x + 1, y].Equals(string.Empty))
                                                    {
                                                        if (y <= 0 || orgY == y - 1 || orgX == x || currentData[x, y - 1].Equals(string.Empty))
                                                        {
                                                            if (y >= gridDimensionY - 1 || orgY == y + 1 || orgX == x || currentData[x, y + 1].Equals(string.Empty))
                                                            {
                                                                ptList.Add(new Point(x, y));
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                // With fewer than five candidates, the block cannot hold the
                                // island.
                                if (ptList.Count < intValue)
                                    continue;

                                routePath.Clear();

                                // The island is built from the 2 by 2 block between the number and
                                // the corner plus one more candidate; the first of the two listed
                                // that is available is taken. When neither is available, routePath
                                // holds only the four block cells.
                                if (orgY == 1 && ptList.IndexOf(new Point(orgX, orgY - 1)) != -1)
                                {
                                    if (orgX == 1 && ptList.IndexOf(new Point(orgX - 1, orgY)) != -1)
                                    {
                                        if (ptList.IndexOf(new Point(orgX - 1, orgY - 1)) != -1)
                                        {
                                            routePath.Add(new Point(orgX, orgY));
                                            routePath.Add(new Point(orgX, orgY - 1));
                                            routePath.Add(new Point(orgX - 1, orgY));
                                            routePath.Add(new Point(orgX - 1, orgY - 1));

                                            if (ptList.IndexOf(new Point(orgX + 1, orgY - 1)) != -1)
                                                routePath.Add(new Point(orgX + 1, orgY - 1));
                                            else if (ptList.IndexOf(new Point(orgX - 1, orgY + 1)) != -1)
                                                routePath.Add(new Point(orgX - 1, orgY + 1));
                                        }
                                    }
                                    else if (orgX == gridDimensionX - 2 && ptList.IndexOf(new Point(orgX + 1, orgY)) != -1 && ptList.IndexOf(new Point(orgX + 1, orgY - 1)) != -1)
                                    {
                                        routePath.Add(new Point(orgX, orgY));
                                        routePath.Add(new Point(orgX, orgY - 1));
                                        routePath.Add(new Point(orgX + 1, orgY));
                                        routePath.Add(new Point(orgX + 1, orgY - 1));

                                        if (ptList.IndexOf(new Point(orgX + 1, orgY + 1)) != -1)
                                            routePath.Add(new Point(orgX + 1, orgY + 1));
                                        else if (ptList.IndexOf(new Point(orgX - 1, orgY - 1)) != -1)
                                            routePath.Add(new Point(orgX - 1, orgY - 1));
                                    }
                                }
                                else if (orgY == gridDimensionY - 2 && ptList.IndexOf(new Point(orgX, orgY + 1)) != -1)
                                {
                                    if (orgX == 1 && ptList.IndexOf(new Point(orgX - 1, orgY)) != -1)
                                    {
                                        if (ptList.IndexOf(new Point(orgX - 1, orgY + 1)) != -1)
                                        {
                                            routePath.Add(new Point(orgX, orgY));
                                            routePath.Add(new Point(orgX, orgY + 1));
                                            routePath.Add(new Point(orgX - 1, orgY));
                                            routePath.Add(new Point(orgX - 1, orgY + 1));

                                            if (ptList.IndexOf(new Point(orgX - 1, orgY - 1)) != -1)
                                                routePath.Add(new Point(orgX - 1, orgY - 1));
                                            else if (ptList.IndexOf(new Point(orgX + 1, orgY + 1)) != -1)
                                                routePath.Add(new Point(orgX + 1, orgY + 1));
                                        }
                                    }
                                    else if (orgX == gridDimensionX - 2 && ptList.IndexOf(new Point(orgX + 1, orgY)) != -1 && ptList.IndexOf(new Point(orgX + 1, orgY + 1)) != -1)
                                    {
                                        routePath.Add(new Point(orgX, orgY));
                                        routePath.Add(new Point(orgX, orgY + 1));
                                        routePath.Add(new Point(orgX + 1, orgY));
                                        routePath.Add(new Point(orgX + 1, orgY + 1));

                                        if (ptList.IndexOf(new Point(orgX - 1, orgY + 1)) != -1)
                                            routePath.Add(new Point(orgX - 1, orgY + 1));
                                        else if (ptList.IndexOf(new Point(orgX + 1, orgY - 1)) != -1)
                                            routePath.Add(new Point(orgX + 1, orgY - 1));
                                    }
                                }

                                // CanalAroundIsland0 gives the cells around routePath. If any of
                                // them that is already water is IsHideBlockClosed, the island is
                                // rejected and routePath cleared.
                                lstPath1 = CanalAroundIsland0();

                                if (lstPath1.Count == 0)
                                    continue;

                                bLocked = false;
                                for (int i = 0; i < lstPath1.Count; i++)
                                {
                                    if (isHide[lstPath1[i][0], lstPath1[i][1]] == 1 && IsHideBlockClosed(1, 0, lstPath1[i][0], lstPath1[i][1]))
                                    {
                                        bLocked = true;
                                        routePath.Clear();

                                        break;
                                    }
                                }

                                if (bLocked)
                                    continue;

                                // routeData is replaced by the island cells, all tagged 2020.
                                routeData.Clear();
                                for (int i = 0; i < routePath.Count; i++)
                                    routeData.Add(new int[3] { routePath[i].X, routePath[i].Y, 2020 });

                                bNext = true;
                                routePath.Clear();

                                break;
                            }
                        }

                        if (bNext || skipNext)
                            break;
                    }

                    if (bNext || skipNext)
                        break;
                }
                #endregion
            }
            else if (flags == 19)
            {
                #region
                bNext = false;

                for (orgY = 0; orgY < gridDimensionY; orgY++)
                {
                    for (orgX = 0; orgX < gridDimensionX; orgX++)
                    {
                        if (currentIndex >= orgX + orgY * gridDimensionX)
                            continue;

                        currentIndex = orgX + orgY * gridDimensionX;

                        if (currentData[orgX, orgY].Equals(string.Empty))
                            continue;

                        int intValue = int.Parse(currentData[orgX, orgY]);

                        if (intValue != 5)
                            continue;

                        List<Point> ptList = new List<Point>();

                        // The same rule for a 5 away from the border. The 2 by 2 block is taken
                        // above or below the number on whichever side has both cells, then a fifth
                        // cell on the far side.
                        if (orgX > 0 && orgX < gridDimensionX - 1 && orgY > 0 && orgY < gridDimensionY - 1)
                        {
                            List<int[]> lstPath1 = new List<int[]>();

                            for (y = orgY - 1; y <= orgY + 1; y++)
                            {
                                for (x = orgX - 1; x <= orgX + 1; x++)
                                {
                                    if (orgX == x && orgY == y)
                                        ptList.Add(new Point(x, y));
                                    else
                                    {
                                        if (isHide[x, y] != 1 && currentData[x, y].Equals(string.Empty))
                                        {
                                            if (x <= 0 || orgX == x - 1 || orgY == y || currentData[x - 1, y].Equals(string.Empty))
                                            {
                                                if (x >= gridDimensionX - 1 || orgX == x + 1 || orgY == y || currentData[x + 1, y].Equals(string.Empty))
                                                {
                                                    if (y <= 0 || orgY == y - 1 || orgX == x || currentData[x, y - 1].Equals(string.Empty))
                                                    {
                                                        if (y >= gridDimensionY - 1 || orgY == y + 1 || orgX == x || currentData[x, y + 1].Equals(string.Empty))
                                                        {
                                                            ptList.Add(new Point(x, y));
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            if (ptList.Count < intValue)
                                continue;

                            routePath.Clear();

                            // The upper block is tried before the lower one, and the left half of
                            // a block before the right.
                            if (ptList.IndexOf(new Point(orgX, orgY - 1)) != -1)
                            {
                                if (ptList.IndexOf(new Point(orgX - 1, orgY)) != -1 && ptList.IndexOf(new Point(orgX - 1, orgY - 1)) != -1)
                                {
                                    routePath.Add(new Point(orgX, orgY));
                                    routePath.Add(new Point(orgX, orgY - 1));
                                    routePath.Add(new Point(orgX - 1, orgY));
                                    routePath.Add(new Point(orgX - 1, orgY - 1));

                                    if (ptList.IndexOf(new Point(orgX + 1, orgY)) == -1 && ptList.IndexOf(new Point(orgX + 1, orgY - 1)) != -1)
                                    {
                                        routePath.Add(new Point(orgX + 1, orgY - 1));
                                    }
                                    else if (ptList.IndexOf(new Point(orgX + 1, orgY - 1)) == -1 && ptList.IndexOf(new Point(orgX + 1, orgY)) != -1)
                                    {
                                        routePath.Add(new Point(orgX + 1, orgY));
                                    }
                                    else if (ptList.IndexOf(new Point(orgX + 1, orgY - 1)) != -1 && ptList.IndexOf(new Point(orgX + 1, orgY)) != -1)
                                    {
                                        // When both far-side cells are candidates, the one for
                                        // which IsNextNumeric1 is false is taken, provided it is
                                        // true for the other. Otherwise no fifth cell is added and
                                        // only four cells are built.
                                        if (!IsNextNumeric1(orgX + 1, orgY - 1, new Point(orgX, orgY)) && IsNextNumeric1(orgX + 1, orgY, new Point(orgX, orgY)))
                                        {
                                            routePath.Add(new Point(orgX + 1, orgY - 1));
                                        }
                                        else if (IsNextNumeric1(orgX + 1, orgY - 1, new Point(orgX, orgY)) && !IsNextNumeric1(orgX + 1, orgY, new Point(orgX, orgY)))
                                        {
                                            routePath.Add(new Point(orgX + 1, orgY));
                                        }
                                    }

                                    lstPath1 = CanalAroundIsland0();
                                }
                                else if (ptList.IndexOf(new Point(orgX + 1, orgY)) != -1 && ptList.IndexOf(new Point(orgX + 1, orgY - 1)) != -1)
                                {
                                    routePath.Add(new Point(orgX, orgY));
                                    routePath.Add(new Point(orgX, orgY - 1));
                                    routePath.Add(new Point(orgX + 1, orgY));
                                    routePath.Add(new Point(orgX + 1, orgY - 1));

                                    if (ptList.IndexOf(new Point(orgX - 1, orgY)) == -1 && ptList.IndexOf(new Point(orgX - 1, orgY - 1)) != -1)
                                    {
                                        routePath.Add(new Point(orgX - 1, orgY - 1));
                                    }
                                    else if (ptList.IndexOf(new Point(orgX - 1, orgY - 1)) == -1 && ptList.IndexOf(new Point(orgX - 1, orgY)) != -1)
                                    {
                                        routePath.Add(new Point(orgX - 1, orgY));
                                    }
                                    else if (ptList.IndexOf(new Point(orgX - 1, orgY - 1)) != -1 && ptList.IndexOf(new Point(orgX - 1, orgY)) != -1)
                                    {
                                        if (!IsNextNumeric1(orgX - 1, orgY - 1, new Point(orgX, orgY)) && IsNextNumeric1(orgX - 1, orgY, new Point(orgX, orgY)))
                                        {
                                            routePath.Add(new Point(orgX - 1, orgY - 1));
                                        }
                                        else if (IsNextNumeric1(orgX - 1, orgY - 1, new Point(orgX, orgY)) && !IsNextNumeric1(orgX - 1, orgY, new Point(orgX, orgY)))
                                        {
                                            routePath.Add(new Point(orgX - 1, orgY));
                                        }
                                    }

                                    lstPath1 = CanalAroundIsland0();
                                }
                            }
                            else if (ptList.IndexOf(new Point(orgX, orgY + 1)) != -1)
                            {
                                if (ptList.IndexOf(new Point(orgX - 1, orgY)) != -1 && ptList.IndexOf(new Point(orgX - 1, orgY + 1)) != -1)
                                {
                                    routePath.Add(new Point(orgX, orgY));
                                    routePath.Add(new Point(orgX, orgY + 1));
                                    routePath.Add(new Point(orgX - 1, orgY));
                                    routePath.Add(new Point(orgX - 1, orgY + 1));

                                    if (ptList.IndexOf(new Point(orgX + 1, orgY)) == -1 && ptList.IndexOf(new Point(orgX + 1, orgY + 1)) != -1)
                                    {
                                        routePath.Add(new Point(orgX + 1, orgY + 1));
                                    }
                                    else if (ptList.IndexOf(new Point(orgX + 1, orgY + 1)) == -1 && ptList.IndexOf(new Point(orgX + 1, orgY)) != -1)
                                    {
                                        routePath.Add(new Point(orgX + 1, orgY));
                                    }
                                    else if (ptList.IndexOf(new Point(orgX + 1, orgY + 1)) != -1 && ptList.IndexOf(new Point(orgX + 1, orgY)) != -1)
                                    {
                                        if (!IsNextNumeric1(orgX + 1, orgY + 1, new Point(orgX, orgY)) && IsNextNumeric1(orgX + 1, orgY, new Point(orgX, orgY)))
                                        {
                                            routePath.Add(new Point(orgX + 1, orgY + 1));
                                        }
                                        else if (IsNextNumeric1(orgX + 1, orgY + 1, new Point(orgX, orgY)) && !IsNextNumeric1(orgX + 1, orgY, new Point(orgX, orgY)))
                                        {
                                            routePath.Add(new Point(orgX + 1, orgY));
                                        }
                                    }

                                    lstPath1 = CanalAroundIsland0();
                                }
                                else if (ptList.IndexOf(new Point(orgX + 1, orgY)) != -1 && ptList.IndexOf(new Point(orgX + 1, orgY + 1)) != -1)
                                {
                                    routePath.Add(new Point(orgX, orgY));
                                    routePath.Add(new Point(orgX, orgY + 1));
                                    routePath.Add(new Point(orgX + 1, orgY));
                                    routePath.Add(new Point(orgX + 1, orgY + 1));

                                    if (ptList.IndexOf(new Point(orgX - 1, orgY)) == -1 && ptList.IndexOf(new Point(orgX - 1, orgY + 1)) != -1)
                                    {
                                        routePath.Add(new Point(orgX - 1, orgY + 1));
                                    }
                                    else if (ptList.IndexOf(new Point(orgX - 1, orgY + 1)) == -1 && ptList.IndexOf(new Point(orgX - 1, orgY)) != -1)
                                    {
                                        routePath.Add(new Point(orgX - 1, orgY));
                                    }
                                    else if (ptList.IndexOf(new Point(orgX - 1, orgY + 1)) != -1 && ptList.IndexOf(new Point(orgX - 1, orgY)) != -1)
                                    {
                                        if (!IsNextNumeric1(orgX - 1, orgY + 1, new Point(orgX, orgY)) && IsNextNumeric1(orgX - 1, orgY, new Point(orgX, orgY)))
                                        {
                                            routePath.Add(new Point(orgX - 1, orgY + 1));
                                        }
                                        else if (IsNextNumeric1(orgX - 1, orgY + 1, new Point(orgX, orgY)) && !IsNextNumeric1(orgX - 1, orgY, new Point(orgX, orgY)))
                                        {
                                            routePath.Add(new Point(orgX - 1, orgY));
                                        }
                                    }

                                    lstPath1 = CanalAroundIsland0();
                                }
                            }

                            // lstPath1 stays empty when no block fits.
                            if (lstPath1.Count == 0)
                                continue;

                            bLocked = false;
                            for (int i = 0; i < lstPath1.Count; i++)
                            {
                                if (isHide[lstPath1[i][0], lstPath1[i][1]] == 1 && IsHideBlockClosed(1, 0, lstPath1[i][0], lstPath1[i][1]))
                                {
                                    bLocked = true;
                                    routePath.Clear();

                                    break;
                                }
                            }

                            if (bLocked)
                                continue;

                            routeData.Clear();
                            for (int i = 0; i < routePath.Count; i++)
                                routeData.Add(new int[] { routePath[i].X, routePath[i].Y, 2020 });

                            bNext = true;
                            routePath.Clear();

                            break;
                        }

                        if (bNext || skipNext)
                            break;
                    }

                    if (bNext || skipNext)
                        break;
                }
                #endregion
            }
            else if (flags == 20)
            {
                #region
                // Border rule. When no number sits on the border and the values plus the number of
                // clues add up to less than the interior area (gridDimensionX - 2) *
                // (gridDimensionY - 2), every undecided border cell is returned as water. On a 10
                // by 10 board the interior is 64 cells, and clues 5 and 7 give 12 + 2 = 14, which
                // passes.
                lstHide.Clear();

                int val = 0;
                int cnt = 0;

                bLocked = false;

                for (orgY = 0; orgY < gridDimensionY; orgY++)
                {
                    for (orgX = 0; orgX < gridDimensionX; orgX++)
                    {
                        // Cells at or before currentIndex are not summed, so the total covers the
                        // whole board only when the cursor starts before the first cell.
                        if (currentIndex >= orgX + orgY * gridDimensionX)
                            continue;

                        currentIndex = orgX + orgY * gridDimensionX;

                        if (currentData[orgX, orgY] == string.Empty)
                            continue;
                        // A single number on the border cancels the rule.
                        if (orgX == 0 || orgX == gridDimensionX - 1 || orgY == 0 || orgY == gridDimensionY - 1)
                        {
                            bLocked = true;
                            break;
                        }

                        val += int.Parse(currentData[orgX, orgY]);
                        cnt++;
                    }

                    if (bLocked || skipNext)
                        break;
                }

                // val + cnt adds each clue once more on top of its value. With the interior at
                // least that large, the rule marks the border.
                if (!bLocked && !skipNext && val + cnt < (gridDimensionX - 2) * (gridDimensionY - 2))
                {
                    // Columns form the outer loop here. A top or bottom row cell is added itself.
                    // Any other undecided cell adds the two cells at the ends of its row. Entries
                    // here have two elements and no tag.
                    for (orgX = 0; orgX < gridDimensionX; orgX++)
                    {
                        for (orgY = 0; orgY < gridDimensionY; orgY++)
                        {
                            if (isHide[orgX, orgY] == -1)
                            {
                                if (orgY == 0 || orgY == gridDimensionY - 1)
                                    lstHide.Add(new int[] { orgX, orgY });
                                else
                                {
                                    lstHide.Add(new int[] { 0, orgY });
                                    lstHide.Add(new int[] { gridDimensionX - 1, orgY });
                                }
                            }
                        }
                    }
                }
                #endregion
            }

            // Only lstHide is returned. Land results, and the island kept in routePath by some
            // branches, stay in the fields.
            return lstHide;
        }
    }
}
