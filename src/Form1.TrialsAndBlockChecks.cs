/*
 * Runs trial placements on the puzzle grid and provides neighbourhood tests that those trials use.
 * The methods share the isHide grid (compared against -1, 0 and 1), the clue strings in
 * currentData, and the routePath, routeData and canSolve fields. The two AdditionalSolution
 * methods choose a few candidate cells and set one at a time. For each they call CanSolvePuzzle
 * and keep the first trial that leaves canSolve true; otherwise they restore isHide from a
 * snapshot before the next candidate, and they stop early when quitProcess or skipNext is set. A
 * successful trial is reported through Control.Invoke with followSolvePuzzleDelegate unless
 * placeMode is 0 or 2. The other methods test whether a 1-block touching a cell is open only at
 * that cell, which isHide states surround a cell, whether a clue is adjacent, and which sides of a
 * cell are open, using the side codes 1 = x + 1, 2 = x - 1, 3 = y + 1, 4 = y - 1.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Canal
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Works in two passes. The first pass checks each clue whose region, grown by IslandSize,
        /// is one cell short of the clue and tries each -1 cell that borders that region. It also
        /// checks, at the top-left and bottom-right corners, for an edge row or column whose only
        /// clue is at least as long as the edge. If that pass finds nothing, the second pass tries
        /// filling with 0 the single -1 gap between a clue and a 0-region that holds no clue. It
        /// returns the successful CanSolvePuzzle list, or an empty list.
        /// </summary>
        private List<int[]> AdditionalSolution3() {
            List<int[]> solution = new List<int[]>();
            List<Point> pt = new List<Point>();
            bool found = false;
            int j, i;
            Point pt1;
            // The first pass stops at the first cell that yields a result, in row-major order (y
            // outer, x inner).
            for (int y = 0; y < gridDimensionY; y++) {
                for (int x = 0; x < gridDimensionX; x++) {
                    // A non-empty currentData cell is a clue; int.Parse below throws
                    // FormatException if its text is not an integer.
                    if (!currentData[x, y].Equals(string.Empty)) {
                        pt.Clear();
                        // routePath is a shared field; it is reset to hold only the clue cell, and
                        // turnOver is zeroed before IslandSize extends it.
                        routePath.Clear();
                        routePath.Add(new Point(x, y));
                        turnOver = 0;
                        IslandSize(new Point(x, y));
                        // routePath still includes the clue cell itself, so a clue of 5 enters
                        // this branch only when 4 entries remain after IslandSize returns.
                        if (routePath.Count == int.Parse(currentData[x, y]) - 1) {
                            for (int z = 0; z < routePath.Count; z++) {
                                j = routePath[z].X;
                                i = routePath[z].Y;
                                // Gathers each in-grid 4-neighbour of the region that is still -1;
                                // IndexOf adds each cell once, even when several region cells
                                // touch it.
                                if (j > 0 && isHide[j - 1, i] == -1 && pt.IndexOf(new Point(j - 1, i)) == -1)
                                    pt.Add(new Point(j - 1, i));
                                if (j < gridDimensionX - 1 && isHide[j + 1, i] == -1 && pt.IndexOf(new Point(j + 1, i)) == -1)
                                    pt.Add(new Point(j + 1, i));
                                if (i > 0 && isHide[j, i - 1] == -1 && pt.IndexOf(new Point(j, i - 1)) == -1)
                                    pt.Add(new Point(j, i - 1));
                                if (i < gridDimensionY - 1 && isHide[j, i + 1] == -1 && pt.IndexOf(new Point(j, i + 1)) == -1)
                                    pt.Add(new Point(j, i + 1));
                            }
                            // A single -1 neighbour is written straight into routeData with tag
                            // 40, with no CanSolvePuzzle trial, so solution stays empty. This
                            // break leaves the x loop, and the found checks after it leave the y
                            // loop and return.
                            if (pt.Count == 1) {
                                routeData.Add(new int[3] { pt[0].X, pt[0].Y, 40 });
                                found = true;
                                break;
                            }
                            // isHide1 has maxDim by maxDim cells and receives isHide.Length of
                            // them, so it holds a full snapshot that can undo each failed trial.
                            int[,] isHide1 = new int[maxDim, maxDim];
                            Array.Copy(isHide, isHide1, isHide.Length);
                            // Each candidate is set to 0 in turn and CanSolvePuzzle(3) is called;
                            // canSolve is then read as that call left it.
                            for (int attmp = 0; attmp < pt.Count; attmp++) {
                                isHide[pt[attmp].X, pt[attmp].Y] = 0;
                                solution = CanSolvePuzzle(3);
                                if (canSolve) {
                                    // Control.Invoke runs followSolvePuzzleDelegate on the form's
                                    // UI thread and waits for it. The third argument, 10, differs
                                    // from the 11 and 12 that the other trial sites send.
                                    if (placeMode != 0 && placeMode != 2)
                                        Invoke(followSolvePuzzleDelegate, new object[] { 2, 3, 10, solution });
                                    found = true;
                                    break;
                                }
                                // After a failure, routeData is emptied entirely and isHide is
                                // copied back from the snapshot, so the next candidate starts from
                                // the grid as it stood before this loop.
                                solution.Clear();
                                routeData.Clear();
                                isHide[pt[attmp].X, pt[attmp].Y] = -1;
                                Array.Copy(isHide1, isHide, isHide.Length);
                                // A stop request ends the trials; the found checks after the loops
                                // then return solution, which was just cleared.
                                if (quitProcess || skipNext)
                                    break;
                            }
                        }
                    } else if (isHide[x, y] == -1) {
                        // An empty -1 cell is examined only at the top-left corner (0,0) and at
                        // the bottom-right corner; any other empty cell falls through to the found
                        // check.
                        int innerNumCnt, edgeNumCnt, hideNum, curnum;
                        // At the top-left corner, the top row is tested when row 1 holds 1 at both
                        // of its ends, and the left column is tested when column 1 holds 1 at both
                        // of its ends.
                        if (x == 0 && y == 0) {
                            if (isHide[x, y + 1] == 1 && isHide[gridDimensionX - 1, y + 1] == 1) {
                                // hideNum counts 1 cells on the edge, edgeNumCnt counts the clues
                                // on the edge and curnum keeps the last of them, and innerNumCnt
                                // counts clues on the line next to the edge.
                                hideNum = innerNumCnt = edgeNumCnt = curnum = 0;
                                for (int w = x; w < gridDimensionX; w++) {
                                    if (isHide[w, y] == 1)
                                        hideNum++;
                                    if (!currentData[w, y].Equals(string.Empty)) {
                                        curnum = int.Parse(currentData[w, y]);
                                        edgeNumCnt++;
                                    }
                                    if (!currentData[w, y + 1].Equals(string.Empty))
                                        innerNumCnt++;
                                }
                                // The edge qualifies when it has no 1 cells, exactly one clue, and
                                // no clue on the adjacent line, and that clue is at least the row
                                // length. For example, width 6 with a single clue of 7 on row 0
                                // passes, and each row-0 cell whose orgHide is non-zero gets an
                                // entry tagged 500.
                                if (hideNum == 0 && edgeNumCnt == 1 && innerNumCnt == 0 && curnum >= gridDimensionX) {
                                    for (int w = x; w < gridDimensionX; w++)
                                        if (orgHide[w, y] != 0)
                                            routeData.Add(new int[3] { w, y, 500 });
                                    // found is set even if no cell was added, which ends the first
                                    // pass and returns the empty solution.
                                    found = true;
                                }
                            }
                            // Repeats the test for the left column with rows and columns swapped,
                            // comparing the clue with the grid height and tagging entries 501.
                            if (isHide[x + 1, y] == 1 && isHide[x + 1, gridDimensionY - 1] == 1) {
                                hideNum = innerNumCnt = edgeNumCnt = curnum = 0;
                                for (int w = y; w < gridDimensionY; w++) {
                                    if (isHide[x, w] == 1)
                                        hideNum++;
                                    if (!currentData[x, w].Equals(string.Empty)) {
                                        curnum = int.Parse(currentData[x, w]);
                                        edgeNumCnt++;
                                    }
                                    if (!currentData[x + 1, w].Equals(string.Empty))
                                        innerNumCnt++;
                                }
                                if (hideNum == 0 && edgeNumCnt == 1 && innerNumCnt == 0 && curnum >= gridDimensionY) {
                                    for (int w = y; w < gridDimensionY; w++)
                                        if (orgHide[x, w] != 0)
                                            routeData.Add(new int[3] { x, w, 501 });
                                    found = true;
                                }
                            }
                        }
                        // At the bottom-right corner, the same two tests are mirrored. The bottom
                        // row is walked leftwards against row y - 1 (tag 502), and the right
                        // column is walked upwards against column x - 1 (tag 503).
                        if (x == gridDimensionX - 1 && y == gridDimensionY - 1) {
                            if (isHide[x, y - 1] == 1 && isHide[0, y - 1] == 1) {
                                hideNum = innerNumCnt = edgeNumCnt = curnum = 0;
                                for (int w = x; w >= 0; w--) {
                                    if (isHide[w, y] == 1)
                                        hideNum++;
                                    if (!currentData[w, y].Equals(string.Empty)) {
                                        curnum = int.Parse(currentData[w, y]);
                                        edgeNumCnt++;
                                    }
                                    if (!currentData[w, y - 1].Equals(string.Empty))
                                        innerNumCnt++;
                                }
                                if (hideNum == 0 && edgeNumCnt == 1 && innerNumCnt == 0 && curnum >= gridDimensionX) {
                                    for (int w = x; w >= 0; w--)
                                        if (orgHide[w, y] != 0)
                                            routeData.Add(new int[3] { w, y, 502 });
                                    found = true;
                                }
                            }
                            if (isHide[x - 1, y] == 1 && isHide[x - 1, 0] == 1) {
                                hideNum = innerNumCnt = edgeNumCnt = curnum = 0;
                                for (int w = y; w >= 0; w--) {
                                    if (isHide[x, w] == 1)
                                        hideNum++;
                                    if (!currentData[x, w].Equals(string.Empty)) {
                                        curnum = int.Parse(currentData[x, w]);
                                        edgeNumCnt++;
                                    }
                                    if (!currentData[x - 1, w].Equals(string.Empty))
                                        innerNumCnt++;
                                }
                                if (hideNum == 0 && edgeNumCnt == 1 && innerNumCnt == 0 && curnum >= gridDimensionY) {
                                    for (int w = y; w >= 0; w--)
                                        if (orgHide[x, w] != 0)
                                            routeData.Add(new int[3] { x, w, 503 });
                                    found = true;
                                }
                            }
                        }
                    }
                    // A corner hit, a clue hit or a stop request leaves both loops at once, so
                    // later cells are not examined in this pass.
                    if (found || quitProcess || skipNext)
                        break;
                }
                if (found || quitProcess || skipNext)
                    break;
            }
            // The second pass runs only when the first pass found nothing and was not stopped.
            if (found || quitProcess || skipNext)
                return solution;
            // orgPoint is saved here and written back before the final return, so anything the
            // calls in this pass do to it is undone.
            pt1 = orgPoint;
            for (int y = 0; y < gridDimensionY; y++) {
                for (int x = 0; x < gridDimensionX; x++) {
                    if (!currentData[x, y].Equals(string.Empty)) {
                        // For each clue, pt collects the gap cells: a -1 cell next to the clue
                        // whose far cell, two steps away, is 0 and lies in a region with no clue.
                        pt.Clear();
                        // In the downward check, (x, y + 1) is the gap and (x, y + 2) seeds the
                        // region. found is reused here to mean that the region contains a clue.
                        if (y < gridDimensionY - 2 && isHide[x, y + 2] == 0 && isHide[x, y + 1] == -1) {
                            found = false;
                            routePath.Clear();
                            routePath.Add(new Point(x, y + 2));
                            turnOver = 0;
                            IslandSize(new Point(x, y + 2));
                            for (int z = 0; z < routePath.Count; z++) {
                                j = routePath[z].X;
                                i = routePath[z].Y;
                                if (!currentData[j, i].Equals(string.Empty)) {
                                    found = true;
                                    break;
                                }
                            }
                            // A region without any clue makes the gap a candidate.
                            if (!found)
                                pt.Add(new Point(x, y + 1));
                        }
                        // The upward, rightward and leftward checks also drop the gap when the
                        // region reached the clue cell itself. That region would contain a clue
                        // anyway, so the outcome is the same as in the downward check.
                        if (y > 1 && isHide[x, y - 2] == 0 && isHide[x, y - 1] == -1) {
                            found = false;
                            routePath.Clear();
                            routePath.Add(new Point(x, y - 2));
                            turnOver = 0;
                            IslandSize(new Point(x, y - 2));
                            if (routePath.IndexOf(new Point(x, y)) == -1) {
                                for (int z = 0; z < routePath.Count; z++) {
                                    j = routePath[z].X;
                                    i = routePath[z].Y;
                                    if (!currentData[j, i].Equals(string.Empty)) {
                                        found = true;
                                        break;
                                    }
                                }
                                if (!found)
                                    pt.Add(new Point(x, y - 1));
                            }
                        }
                        // This is the rightward check: the gap is (x + 1, y) and the region is
                        // seeded at (x + 2, y).
                        if (x < gridDimensionX - 2 && isHide[x + 2, y] == 0 && isHide[x + 1, y] == -1) {
                            found = false;
                            routePath.Clear();
                            routePath.Add(new Point(x + 2, y));
                            turnOver = 0;
                            IslandSize(new Point(x + 2, y));
                            if (routePath.IndexOf(new Point(x, y)) == -1) {
                                for (int z = 0; z < routePath.Count; z++) {
                                    j = routePath[z].X;
                                    i = routePath[z].Y;
                                    if (!currentData[j, i].Equals(string.Empty)) {
                                        found = true;
                                        break;
                                    }
                                }
                                if (!found)
                                    pt.Add(new Point(x + 1, y));
                            }
                        }
                        // This is the leftward check: the gap is (x - 1, y) and the region is
                        // seeded at (x - 2, y).
                        if (x > 1 && isHide[x - 2, y] == 0 && isHide[x - 1, y] == -1) {
                            found = false;
                            routePath.Clear();
                            routePath.Add(new Point(x - 2, y));
                            turnOver = 0;
                            IslandSize(new Point(x - 2, y));
                            if (routePath.IndexOf(new Point(x, y)) == -1) {
                                for (int z = 0; z < routePath.Count; z++) {
                                    j = routePath[z].X;
                                    i = routePath[z].Y;
                                    if (!currentData[j, i].Equals(string.Empty)) {
                                        found = true;
                                        break;
                                    }
                                }
                                if (!found)
                                    pt.Add(new Point(x - 1, y));
                            }
                        }
                        // Only a clue with exactly one gap is tried. For example, a clue with
                        // qualifying gaps both below and to the right gives pt.Count 2 and is
                        // skipped.
                        if (pt.Count == 1) {
                            // Unlike the first pass, this pass also copies routeData (the entry
                            // references) and puts it back after a failed trial, so entries added
                            // earlier survive.
                            int[,] isHide1 = new int[maxDim, maxDim];
                            Array.Copy(isHide, isHide1, isHide.Length);
                            List<int[]> routeData1 = new List<int[]>();
                            for (int z = 0; z < routeData.Count; z++)
                                routeData1.Add(routeData[z]);
                            isHide[pt[0].X, pt[0].Y] = 0;
                            // The gap is set to 0 and the whole grid is checked with
                            // CanSolvePuzzle(3).
                            solution = CanSolvePuzzle(3);
                            if (canSolve) {
                                if (placeMode != 0 && placeMode != 2)
                                    Invoke(followSolvePuzzleDelegate, new object[] { 2, 3, 11, solution });
                                // Success breaks the x loop; the canSolve checks below then leave
                                // the y loop, restore orgPoint and return this solution.
                                break;
                            }
                            solution.Clear();
                            // Undoes the trial by restoring the gap cell, the routeData copy and
                            // the full isHide snapshot.
                            isHide[pt[0].X, pt[0].Y] = -1;
                            routeData.Clear();
                            for (int z = 0; z < routeData1.Count; z++)
                                routeData.Add(routeData1[z]);
                            Array.Copy(isHide1, isHide, isHide.Length);
                            if (quitProcess || skipNext)
                                break;
                        }
                    }
                    // canSolve is a shared field and is read here even for cells where no trial
                    // ran.
                    if (canSolve || quitProcess || skipNext)
                        break;
                }
                if (canSolve || quitProcess || skipNext)
                    break;
            }
            orgPoint = pt1;
            return solution;
        }

        /// <summary>
        /// Collects the connected blocks of 1 cells using GetRoutePath. With more than two blocks
        /// it returns an empty list at once. With two blocks it tries each empty -1 cell touching
        /// both, setting it to 1 and calling CanSolvePuzzle(4), and keeps the first trial that
        /// leaves canSolve true. With zero or one block, no cell touches a second block, so nothing
        /// is tried and the list comes back empty.
        /// </summary>
        private List<int[]> AdditionalSolution4() {
            int blockCount = 0, firstBlockSize = 0;
            bool found = false;
            List<int[]> solution = new List<int[]>();
            List<Point> hidePath = new List<Point>();
            List<Point> pt = new List<Point>();
            List<Point> pt1 = new List<Point>();
            int j, i1;
            int[,] isHide1;
            for (int y = 0; y < gridDimensionY; y++) {
                for (int x = 0; x < gridDimensionX; x++) {
                    // Only 1 cells not already collected start a walk, so a cell reached by an
                    // earlier GetRoutePath walk does not count as a new block.
                    if (isHide[x, y] != 1 || hidePath.IndexOf(new Point(x, y)) != -1)
                        continue;
                    routePath.Clear();
                    routePath.Add(new Point(x, y));
                    turnOver = 0;
                    // routePath is seeded with the start cell and extended by GetRoutePath; its
                    // final contents are taken as one block.
                    GetRoutePath(new Point(x, y), true);
                    // blockCount counts blocks. firstBlockSize keeps the size of the first block, which marks
                    // where the second block starts in hidePath.
                    blockCount++;
                    if (blockCount == 1)
                        firstBlockSize = routePath.Count;
                    // Seeing a third block stops the scan, and found then makes the method return
                    // the empty solution.
                    if (blockCount > 2) {
                        found = true;
                        break;
                    }
                    for (int k = 0; k < routePath.Count; k++)
                        hidePath.Add(routePath[k]);
                }
                if (found)
                    break;
            }
            if (found)
                return solution;
            // The first block's cells were added first, so k below firstBlockSize means the first
            // block. For example, blocks of 5 and 3 cells give firstBlockSize 5, with indices 0–4 for
            // the first block and 5–7 for the second. Neighbours of the first block go to pt,
            // neighbours of the second to pt1.
            for (int k = 0; k < hidePath.Count; k++) {
                j = hidePath[k].X;
                i1 = hidePath[k].Y;
                // A neighbour qualifies when it is in the grid, still -1, holds no clue, and is
                // not already in the list that k selects. The conditional operator picks that same
                // list for both the duplicate test and the add.
                if (j > 0 && isHide[j - 1, i1] == -1 && (k < firstBlockSize ? pt : pt1).IndexOf(new Point(j - 1, i1)) == -1 && currentData[j - 1, i1].Equals(string.Empty)) {
                    if (k < firstBlockSize)
                        pt.Add(new Point(j - 1, i1));
                    else
                        pt1.Add(new Point(j - 1, i1));
                }
                if (j < gridDimensionX - 1 && isHide[j + 1, i1] == -1 && (k < firstBlockSize ? pt : pt1).IndexOf(new Point(j + 1, i1)) == -1 && currentData[j + 1, i1].Equals(string.Empty)) {
                    if (k < firstBlockSize)
                        pt.Add(new Point(j + 1, i1));
                    else
                        pt1.Add(new Point(j + 1, i1));
                }
                if (i1 > 0 && isHide[j, i1 - 1] == -1 && (k < firstBlockSize ? pt : pt1).IndexOf(new Point(j, i1 - 1)) == -1 && currentData[j, i1 - 1].Equals(string.Empty)) {
                    if (k < firstBlockSize)
                        pt.Add(new Point(j, i1 - 1));
                    else
                        pt1.Add(new Point(j, i1 - 1));
                }
                if (i1 < gridDimensionY - 1 && isHide[j, i1 + 1] == -1 && (k < firstBlockSize ? pt : pt1).IndexOf(new Point(j, i1 + 1)) == -1 && currentData[j, i1 + 1].Equals(string.Empty)) {
                    if (k < firstBlockSize)
                        pt.Add(new Point(j, i1 + 1));
                    else
                        pt1.Add(new Point(j, i1 + 1));
                }
            }
            // hidePath is reused to hold the cells found in both pt and pt1, which are the empty
            // -1 cells touching both blocks. For example, two blocks separated by one such cell
            // give one candidate; blocks two cells apart give none.
            hidePath.Clear();
            for (int k = 0; k < pt.Count; k++)
                if (pt1.IndexOf(pt[k]) != -1)
                    hidePath.Add(pt[k]);
            // One snapshot of isHide serves every candidate; each failed trial restores it and
            // empties routeData before the next candidate.
            isHide1 = new int[maxDim, maxDim];
            Array.Copy(isHide, isHide1, isHide.Length);
            for (int k = 0; k < hidePath.Count; k++) {
                // Setting the shared neighbour to 1 links the two blocks through that cell for the
                // trial.
                isHide[hidePath[k].X, hidePath[k].Y] = 1;
                solution = CanSolvePuzzle(4);
                if (canSolve) {
                    // The result is reported with 12 as the third argument, and the report is
                    // skipped when placeMode is 0 or 2.
                    if (placeMode != 0 && placeMode != 2)
                        Invoke(followSolvePuzzleDelegate, new object[] { 2, 3, 12, solution });
                    break;
                }
                solution.Clear();
                routeData.Clear();
                isHide[hidePath[k].X, hidePath[k].Y] = -1;
                Array.Copy(isHide1, isHide, isHide.Length);
                // A stop request ends the trials and returns the cleared solution.
                if (quitProcess || skipNext)
                    break;
            }
            return solution;
        }

        /// <summary>
        /// Runs IsHideBlockClosed as if (col, row) were 1, then writes the cell's old value back,
        /// so isHide is unchanged after a normal return.
        /// </summary>
        private bool IsHideBlockClosed1(int flags, int mode, int j, int i, int col, int row) {
            int savedHide = isHide[col, row];
            isHide[col, row] = 1;
            bool res = IsHideBlockClosed(flags, mode, j, i);
            isHide[col, row] = savedHide;
            return res;
        }

        /// <summary>
        /// Checks the 1-blocks touching (j,i) in the order left, right, up, down. Returns true for
        /// the first block whose undecided empty neighbours all pass the flags test. routePath is
        /// shared state, so it is copied into orgList first and put back on every return.
        /// </summary>
        private bool IsHideBlockClosed(int flags, int mode, int j, int i) {
            int j1, i1;
            bool found = false;
            List<Point> orgList = new List<Point>();
            for (int j2 = 0; j2 < routePath.Count; j2++)
                orgList.Add(routePath[j2]);
            // With mode 2 this branch runs without checking j > 0 or isHide[j - 1, i], so a caller
            // passing mode 2 needs j > 0. Modes 1, 4 and 3 force the right, up and down branches
            // in the same way, using the same side codes as HideLocked1.
            if (mode == 2 || j > 0 && isHide[j - 1, i] == 1) {
                found = true;
                routePath.Clear();
                routePath.Add(new Point(j - 1, i));
                turnOver = 0;
                GetRoutePath(new Point(j - 1, i), true);
                // A block whose size equals hideSize makes the whole call return false at once,
                // without trying the remaining sides.
                if (routePath.Count == hideSize) {
                    routePath.Clear();
                    for (int j2 = 0; j2 < orgList.Count; j2++)
                        routePath.Add(orgList[j2]);
                    orgList.Clear();
                    return false;
                }
                // Tests each empty -1 neighbour of each block cell. With flags 0, a horizontal
                // neighbour is allowed only in column j and a vertical one only in row i. With
                // flags 1, only the cell (j, i) itself is allowed, and any other flags value
                // allows all. For example, with flags 1, a block whose only empty -1 neighbour is
                // (j, i) keeps found true.
                for (int j2 = 0; j2 < routePath.Count; j2++) {
                    j1 = routePath[j2].X;
                    i1 = routePath[j2].Y;
                    if (j1 > 0 && isHide[j1 - 1, i1] == -1 && currentData[j1 - 1, i1].Equals(string.Empty)) {
                        if (flags == 0 && j1 - 1 != j) {
                            found = false;
                            break;
                        } else if (flags == 1 && (j1 - 1 != j || i1 != i)) {
                            found = false;
                            break;
                        }
                    }
                    if (j1 < gridDimensionX - 1 && isHide[j1 + 1, i1] == -1 && currentData[j1 + 1, i1].Equals(string.Empty)) {
                        if (flags == 0 && j1 + 1 != j) {
                            found = false;
                            break;
                        } else if (flags == 1 && (j1 + 1 != j || i1 != i)) {
                            found = false;
                            break;
                        }
                    }
                    if (i1 > 0 && isHide[j1, i1 - 1] == -1 && currentData[j1, i1 - 1].Equals(string.Empty)) {
                        if (flags == 0 && i1 - 1 != i) {
                            found = false;
                            break;
                        } else if (flags == 1 && (j1 != j || i1 - 1 != i)) {
                            found = false;
                            break;
                        }
                    }
                    if (i1 < gridDimensionY - 1 && isHide[j1, i1 + 1] == -1 && currentData[j1, i1 + 1].Equals(string.Empty)) {
                        if (flags == 0 && i1 + 1 != i) {
                            found = false;
                            break;
                        } else if (flags == 1 && (j1 != j || i1 + 1 != i)) {
                            found = false;
                            break;
                        }
                    }
                }
            }
            // The right side is tried only when the left side did not yield true; a failed left
            // side has set found back to false, which lets this branch run.
            if (!found && (mode == 1 || j < gridDimensionX - 1 && isHide[j + 1, i] == 1)) {
                found = true;
                routePath.Clear();
                routePath.Add(new Point(j + 1, i));
                turnOver = 0;
                GetRoutePath(new Point(j + 1, i), true);
                if (routePath.Count == hideSize) {
                    routePath.Clear();
                    for (int j2 = 0; j2 < orgList.Count; j2++)
                        routePath.Add(orgList[j2]);
                    orgList.Clear();
                    return false;
                }
                for (int j2 = 0; j2 < routePath.Count; j2++) {
                    j1 = routePath[j2].X;
                    i1 = routePath[j2].Y;
                    if (j1 > 0 && isHide[j1 - 1, i1] == -1 && currentData[j1 - 1, i1].Equals(string.Empty)) {
                        if (flags == 0 && j1 - 1 != j) {
                            found = false;
                            break;
                        } else if (flags == 1 && (j1 - 1 != j || i1 != i)) {
                            found = false;
                            break;
                        }
                    }
                    if (j1 < gridDimensionX - 1 && isHide[j1 + 1, i1] == -1 && currentData[j1 + 1, i1].Equals(string.Empty)) {
                        if (flags == 0 && j1 + 1 != j) {
                            found = false;
                            break;
                        } else if (flags == 1 && (j1 + 1 != j || i1 != i)) {
                            found = false;
                            break;
                        }
                    }
                    if (i1 > 0 && isHide[j1, i1 - 1] == -1 && currentData[j1, i1 - 1].Equals(string.Empty)) {
                        if (flags == 0 && i1 - 1 != i) {
                            found = false;
                            break;
                        } else if (flags == 1 && (j1 != j || i1 - 1 != i)) {
                            found = false;
                            break;
                        }
                    }
                    if (i1 < gridDimensionY - 1 && isHide[j1, i1 + 1] == -1 && currentData[j1, i1 + 1].Equals(string.Empty)) {
                        if (flags == 0 && i1 + 1 != i) {
                            found = false;
                            break;
                        } else if (flags == 1 && (j1 != j || i1 + 1 != i)) {
                            found = false;
                            break;
                        }
                    }
                }
            }
            // The upper side is tried in the same way, only when neither the left nor the right
            // side yielded true.
            if (!found && (mode == 4 || i > 0 && isHide[j, i - 1] == 1)) {
                found = true;
                routePath.Clear();
                routePath.Add(new Point(j, i - 1));
                turnOver = 0;
                GetRoutePath(new Point(j, i - 1), true);
                if (routePath.Count == hideSize) {
                    routePath.Clear();
                    for (int j2 = 0; j2 < orgList.Count; j2++)
                        routePath.Add(orgList[j2]);
                    orgList.Clear();
                    return false;
                }
                for (int j2 = 0; j2 < routePath.Count; j2++) {
                    j1 = routePath[j2].X;
                    i1 = routePath[j2].Y;
                    if (j1 > 0 && isHide[j1 - 1, i1] == -1 && currentData[j1 - 1, i1].Equals(string.Empty)) {
                        if (flags == 0 && j1 - 1 != j) {
                            found = false;
                            break;
                        } else if (flags == 1 && (j1 - 1 != j || i1 != i)) {
                            found = false;
                            break;
                        }
                    }
                    if (j1 < gridDimensionX - 1 && isHide[j1 + 1, i1] == -1 && currentData[j1 + 1, i1].Equals(string.Empty)) {
                        if (flags == 0 && j1 + 1 != j) {
                            found = false;
                            break;
                        } else if (flags == 1 && (j1 + 1 != j || i1 != i)) {
                            found = false;
                            break;
                        }
                    }
                    if (i1 > 0 && isHide[j1, i1 - 1] == -1 && currentData[j1, i1 - 1].Equals(string.Empty)) {
                        if (flags == 0 && i1 - 1 != i) {
                            found = false;
                            break;
                        } else if (flags == 1 && (j1 != j || i1 - 1 != i)) {
                            found = false;
                            break;
                        }
                    }
                    if (i1 < gridDimensionY - 1 && isHide[j1, i1 + 1] == -1 && currentData[j1, i1 + 1].Equals(string.Empty)) {
                        if (flags == 0 && i1 + 1 != i) {
                            found = false;
                            break;
                        } else if (flags == 1 && (j1 != j || i1 + 1 != i)) {
                            found = false;
                            break;
                        }
                    }
                }
            }
            // The lower side is tried last, again only when no earlier side yielded true.
            if (!found && (mode == 3 || i < gridDimensionY - 1 && isHide[j, i + 1] == 1)) {
                found = true;
                routePath.Clear();
                routePath.Add(new Point(j, i + 1));
                turnOver = 0;
                GetRoutePath(new Point(j, i + 1), true);
                if (routePath.Count == hideSize) {
                    routePath.Clear();
                    for (int j2 = 0; j2 < orgList.Count; j2++)
                        routePath.Add(orgList[j2]);
                    orgList.Clear();
                    return false;
                }
                for (int j2 = 0; j2 < routePath.Count; j2++) {
                    j1 = routePath[j2].X;
                    i1 = routePath[j2].Y;
                    if (j1 > 0 && isHide[j1 - 1, i1] == -1 && currentData[j1 - 1, i1].Equals(string.Empty)) {
                        if (flags == 0 && j1 - 1 != j) {
                            found = false;
                            break;
                        } else if (flags == 1 && (j1 - 1 != j || i1 != i)) {
                            found = false;
                            break;
                        }
                    }
                    if (j1 < gridDimensionX - 1 && isHide[j1 + 1, i1] == -1 && currentData[j1 + 1, i1].Equals(string.Empty)) {
                        if (flags == 0 && j1 + 1 != j) {
                            found = false;
                            break;
                        } else if (flags == 1 && (j1 + 1 != j || i1 != i)) {
                            found = false;
                            break;
                        }
                    }
                    if (i1 > 0 && isHide[j1, i1 - 1] == -1 && currentData[j1, i1 - 1].Equals(string.Empty)) {
                        if (flags == 0 && i1 - 1 != i) {
                            found = false;
                            break;
                        } else if (flags == 1 && (j1 != j || i1 - 1 != i)) {
                            found = false;
                            break;
                        }
                    }
                    if (i1 < gridDimensionY - 1 && isHide[j1, i1 + 1] == -1 && currentData[j1, i1 + 1].Equals(string.Empty)) {
                        if (flags == 0 && i1 + 1 != i) {
                            found = false;
                            break;
                        } else if (flags == 1 && (j1 != j || i1 + 1 != i)) {
                            found = false;
                            break;
                        }
                    }
                }
            }
            // found is true only when some entered side passed its neighbour test. If no side
            // touches a 1 cell and mode forces none, found stays false.
            routePath.Clear();
            for (int j2 = 0; j2 < orgList.Count; j2++)
                routePath.Add(orgList[j2]);
            orgList.Clear();
            return found;
        }

        /// <summary>
        /// Tests the four neighbours of (col, row), and sides off the grid always pass. With flags
        /// 0 the cell must be 1 and no neighbour may be 1; with flags 1 every neighbour must be 1;
        /// with flags 2 no neighbour may be -1; with flags 3 no neighbour may be 0. Any other flags
        /// value returns false. For example, (0,0) with flags 1 is true when (1,0) and (0,1) are
        /// both 1.
        /// </summary>
        private bool IsIsolated(int flags, int col, int row) {
            bool res = false;
            if (flags == 0) {
                if (isHide[col, row] != 1)
                    return res;
                // Because && binds tighter than ||, each side reads as being at the edge or having
                // a neighbour that is not 1.
                if ((col == 0 || col > 0 && isHide[col - 1, row] != 1) && (col == gridDimensionX - 1 || col < gridDimensionX - 1 && isHide[col + 1, row] != 1) && (row == 0 || row > 0 && isHide[col, row - 1] != 1) && (row == gridDimensionY - 1 || row < gridDimensionY - 1 && isHide[col, row + 1] != 1))
                    res = true;
            } else if (flags == 1) {
                if ((col == 0 || col > 0 && isHide[col - 1, row] == 1) && (col == gridDimensionX - 1 || col < gridDimensionX - 1 && isHide[col + 1, row] == 1) && (row == 0 || row > 0 && isHide[col, row - 1] == 1) && (row == gridDimensionY - 1 || row < gridDimensionY - 1 && isHide[col, row + 1] == 1))
                    res = true;
            } else if (flags == 2) {
                if ((col == 0 || col > 0 && isHide[col - 1, row] != -1) && (col == gridDimensionX - 1 || col < gridDimensionX - 1 && isHide[col + 1, row] != -1) && (row == 0 || row > 0 && isHide[col, row - 1] != -1) && (row == gridDimensionY - 1 || row < gridDimensionY - 1 && isHide[col, row + 1] != -1))
                    res = true;
            } else if (flags == 3) {
                if ((col == 0 || col > 0 && isHide[col - 1, row] != 0) && (col == gridDimensionX - 1 || col < gridDimensionX - 1 && isHide[col + 1, row] != 0) && (row == 0 || row > 0 && isHide[col, row - 1] != 0) && (row == gridDimensionY - 1 || row < gridDimensionY - 1 && isHide[col, row + 1] != 0))
                    res = true;
            }
            return res;
        }

        /// <summary>
        /// Returns true when any in-grid 4-neighbour other than pt carries a clue; the neighbour
        /// equal to pt is ignored.
        /// </summary>
        private bool IsNextNumeric(int col, int row, Point pt) {
            bool res = false;
            if (col > 0 && !pt.Equals(new Point(col - 1, row)) && !currentData[col - 1, row].Equals(string.Empty))
                res = true;
            if (col < gridDimensionX - 1 && !pt.Equals(new Point(col + 1, row)) && !currentData[col + 1, row].Equals(string.Empty))
                res = true;
            if (row > 0 && !pt.Equals(new Point(col, row - 1)) && !currentData[col, row - 1].Equals(string.Empty))
                res = true;
            if (row < gridDimensionY - 1 && !pt.Equals(new Point(col, row + 1)) && !currentData[col, row + 1].Equals(string.Empty))
                res = true;
            return res;
        }

        /// <summary>
        /// Extends IsNextNumeric to the four diagonal cells, still skipping pt, so it covers all
        /// eight surrounding cells. For example, a clue only at (col + 1, row + 1) gives false from
        /// IsNextNumeric but true here.
        /// </summary>
        private bool IsNextNumeric1(int col, int row, Point pt) {
            bool res = false;
            if (IsNextNumeric(col, row, pt))
                return true;
            if (col > 0) {
                if (row > 0 && !pt.Equals(new Point(col - 1, row - 1)) && !currentData[col - 1, row - 1].Equals(string.Empty))
                    res = true;
                if (row < gridDimensionY - 1 && !pt.Equals(new Point(col - 1, row + 1)) && !currentData[col - 1, row + 1].Equals(string.Empty))
                    res = true;
            }
            if (col < gridDimensionX - 1) {
                if (row > 0 && !pt.Equals(new Point(col + 1, row - 1)) && !currentData[col + 1, row - 1].Equals(string.Empty))
                    res = true;
                if (row < gridDimensionY - 1 && !pt.Equals(new Point(col + 1, row + 1)) && !currentData[col + 1, row + 1].Equals(string.Empty))
                    res = true;
            }
            return res;
        }

        /// <summary>
        /// Lists the sides of (col, row) whose neighbour is -1 and has no clue, as codes 1 = col +
        /// 1, 2 = col - 1, 3 = row + 1, 4 = row - 1, always in that order. An empty list means no
        /// such side.
        /// </summary>
        private List<int> HideLocked1(int col, int row) {
            List<int> lsDir = new List<int>();
            if (col < gridDimensionX - 1 && isHide[col + 1, row] == -1 && currentData[col + 1, row].Equals(string.Empty))
                lsDir.Add(1);
            if (col > 0 && isHide[col - 1, row] == -1 && currentData[col - 1, row].Equals(string.Empty))
                lsDir.Add(2);
            if (row < gridDimensionY - 1 && isHide[col, row + 1] == -1 && currentData[col, row + 1].Equals(string.Empty))
                lsDir.Add(3);
            if (row > 0 && isHide[col, row - 1] == -1 && currentData[col, row - 1].Equals(string.Empty))
                lsDir.Add(4);
            return lsDir;
        }

        /// <summary>
        /// Reads orgHide, not isHide, and treats a grid edge like an orgHide 1 neighbour. It
        /// returns the code of the one open side (same scheme as HideLocked1) when the other three
        /// are blocked: 1 for up, down and left blocked; 2 for up, down and right blocked; 3 for
        /// left, right and up blocked; 4 for left, right and down blocked. All four blocked gives
        /// 1, and fewer than three gives -1.
        /// </summary>
        private int HideLocked(int col, int row) {
            int res = -1;
            // For example, an inner cell with orgHide 1 above, below and to the left returns 1
            // here, whatever lies to its right.
            if ((row == 0 || row > 0 && orgHide[col, row - 1] == 1) && (row == gridDimensionY - 1 || row < gridDimensionY - 1 && orgHide[col, row + 1] == 1)) {
                if (col == 0 || col > 0 && orgHide[col - 1, row] == 1) {
                    res = 1;
                    return res;
                } else if (col == gridDimensionX - 1 || col < gridDimensionX - 1 && orgHide[col + 1, row] == 1) {
                    res = 2;
                    return res;
                }
            }
            // This is reached when the top and bottom are not both blocked, or when they are but
            // neither left nor right is; in the second case the result stays -1.
            if ((col == 0 || col > 0 && orgHide[col - 1, row] == 1) && (col == gridDimensionX - 1 || col < gridDimensionX - 1 && orgHide[col + 1, row] == 1)) {
                if (row == 0 || row > 0 && orgHide[col, row - 1] == 1)
                    res = 3;
                else if (row == gridDimensionY - 1 || row < gridDimensionY - 1 && orgHide[col, row + 1] == 1)
                    res = 4;
            }
            return res;
        }
    }
}
