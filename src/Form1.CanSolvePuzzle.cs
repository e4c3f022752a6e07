/*
 * Searches for a full solution of the puzzle board held in the form's shared fields by running
 * deduction rounds, then falling back to guesses that get more costly at each step. CanSolvePuzzle
 * drives the rounds: NextSolution first, then NextSolution1 rule by rule, then the
 * AdditionalSolution strategies allowed by its flags argument. The guessing strategies mark one to
 * three cells as 1 in isHide and test the guess with a nested CanSolvePuzzle or a hand-run round
 * loop. A failed guess restores isHide, orgHide, routeData and cvData. quitProcess and skipNext
 * abort the search, and a success is reported through followSolvePuzzleDelegate unless placeMode
 * is 0 or 2.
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
        /// Runs rounds until the board is solved (leaving early only in placeMode 3), a round finds
        /// nothing, skipNext is set, or hideSize + 1 rounds have passed; with hideSize 12, rounds 0
        /// to 12 can run. flags sets how far the fallback chain goes: above 1 adds
        /// AdditionalSolution1, above 2 AdditionalSolution2, above 3 AdditionalSolution3, above 4
        /// AdditionalSolution4, and 6 or more AdditionalSolution5. The shown strategies call back
        /// in with a flags value below the one that enabled them, so that nested solve does not
        /// reach the same strategy again.
        /// </summary>
        private List<int[]> CanSolvePuzzle(int flags)
        {
            // Reset first, so a caller reading canSolve after this call sees only this run's
            // outcome; the trial strategies rely on it.
            canSolve = false;
            // Holds the confirmed cells that are returned. It stays empty if no round produces
            // tempData.
            List<int[]> confirmedData = new List<int[]>();
            // routeData is shared with NextSolution and the strategies. The caller's entries are
            // set aside here and appended back before returning, so each nested solve starts with
            // an empty list.
            List<int[]> tempData = new List<int[]>(), savedRouteData = new List<int[]>();
            for (int i = 0; i < routeData.Count; i++)
            {
                savedRouteData.Add(routeData[i]);
            }
            routeData.Clear();

            //initial mode
            int roundCount = 0;
            do
            {
                // NextSolution is the first deduction tried in every round. quitProcess or
                // skipNext set during it ends the whole run, keeping confirmedData from earlier
                // rounds.
                tempData = NextSolution();
                if (quitProcess || skipNext) break;
                else
                {
                    // Only when NextSolution finds nothing in either list do the slower per-rule
                    // search and the fallbacks run.
                    if (routeData.Count == 0 && tempData.Count == 0)
                    {
                        // NextSolution1 can leave isHide changed even when it finds nothing, so
                        // the board is snapshotted here and copied back after every empty attempt.
                        int[,] hideSnapshot = new int[maxDim, maxDim];
                        Array.Copy(isHide, hideSnapshot, isHide.Length);
                        // Rule indices 0 to 20 are tried in order, skipping any listed in
                        // skipSolve. The first rule that yields something ends the rule search for
                        // this round.
                        for (int k = 0; k < 21; k++)
                        {
                            if (skipSolve.IndexOf(k) == -1)
                            {
                                // Nothing in this method moves currentIndex, so the inner loop
                                // ends only when NextSolution1 advances it to the last cell index,
                                // gridDimensionX * gridDimensionY - 1 (24 on a 5 by 5 grid), or
                                // when a result or skip breaks out.
                                currentIndex = -1;
                                do
                                {
                                    tempData = NextSolution1(k);
                                    // A skip discards partial results and restores the snapshot,
                                    // so the board is left as it was before the rule search.
                                    if (skipNext)
                                    {
                                        tempData.Clear();
                                        routeData.Clear();
                                        Array.Copy(hideSnapshot, isHide, hideSnapshot.Length);
                                        break;
                                    }

                                    if (routeData.Count > 0 || tempData.Count > 0) break;

                                    Array.Copy(hideSnapshot, isHide, hideSnapshot.Length);
                                } while (currentIndex < gridDimensionX * gridDimensionY - 1);
                                if (skipNext || routeData.Count > 0 || tempData.Count > 0) break;
                            }
                        }

                        if (skipNext) break;

                        //Additional solutions
                        if (routeData.Count == 0 && tempData.Count == 0) tempData = AdditionalSolution();
                        if (flags > 1)
                        {
                            if (routeData.Count == 0 && tempData.Count == 0) tempData = AdditionalSolution1();
                            if (routeData.Count == 0 && tempData.Count == 0 && flags > 2)
                            {
                                tempData = AdditionalSolution2();
                                if (flags > 3 && routeData.Count == 0 && tempData.Count == 0)
                                {
                                    tempData = AdditionalSolution3();
                                    if (flags > 4)
                                    {
                                        if (routeData.Count == 0 && tempData.Count == 0) tempData = AdditionalSolution4();
                                        if (routeData.Count == 0 && tempData.Count == 0 && flags >= 6)
                                        {
                                            // AdditionalSolution5 makes guesses that change
                                            // isHide. The board is put back afterwards, so only
                                            // the returned tempData and routeData carry its
                                            // result.
                                            int[,] orgHidden = new int[maxDim, maxDim];
                                            Array.Copy(isHide, orgHidden, isHide.Length);
                                            tempData = AdditionalSolution5();
                                            Array.Copy(orgHidden, isHide, orgHidden.Length);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Each round replaces confirmedData. Only the last productive round's cells are
                    // returned and logged.
                    if (tempData.Count > 0) confirmedData = ConfirmCanalPath(tempData);
                    // Cells in routeData are written as 0 in isHide. Cells in tempData are left to
                    // ConfirmCanalPath.
                    if (routeData.Count > 0)
                    {
                        for (int i = 0; i < routeData.Count; i++)
                        {
                            isHide[routeData[i][0], routeData[i][1]] = 0;
                        }
                    }

                    //solved and output
                    if (IsAllSolved(0))
                    {
                        canSolve = true;
                        // Only placeMode 3 records moves. Each confirmed cell becomes a cvData
                        // entry with 1 and each routeData cell an entry with 0, both followed by
                        // -1 and the running cvCount. Coordinates pass through Transformation when
                        // any rotate flag is set. Only this mode leaves the loop here; other modes
                        // go on to the checks at the end of the round.
                        if (placeMode == 3)
                        {
                            int val1, val2;
                            for (int i = 0; i < confirmedData.Count; i++)
                            {
                                val1 = confirmedData[i][0];
                                val2 = confirmedData[i][1];
                                Point point = new Point(val1, val2);
                                if (foreRotate || backRotate || doubleRotate) point = Transformation(val1, val2);
                                cvData.Add(new int[] { point.X, point.Y, 1, -1, cvCount });
                                cvCount++;
                            }
                            for (int i = 0; i < routeData.Count; i++)
                            {
                                val1 = routeData[i][0];
                                val2 = routeData[i][1];
                                Point point = new Point(val1, val2);
                                if (foreRotate || backRotate || doubleRotate) point = Transformation(val1, val2);
                                cvData.Add(new int[] { point.X, point.Y, 0, -1, cvCount });
                                cvCount++;
                            }
                            break;
                        }
                    }

                    // A round that finds nothing ends the loop. Otherwise orgHide takes a copy of
                    // the current board, the baseline that AdditionalSolution5 and its helpers
                    // reset to, and the lists are cleared for the next round.
                    if (routeData.Count == 0 && tempData.Count == 0) break;

                    Array.Copy(isHide, orgHide, isHide.Length);
                    routeData.Clear();
                    tempData.Clear();
                    roundCount++;
                }
            } while (roundCount <= hideSize && !skipNext);
            // The caller's routeData entries saved on entry are appended back, so a nested solve
            // does not lose the outer round's data.
            for (int i = 0; i < savedRouteData.Count; i++) routeData.Add(savedRouteData[i]);

            return confirmedData;
        }

        /// <summary>
        /// Scans numbered cells in row order, traces each one's route into routePath with
        /// GetRoutePath, and skips any cell whose route already has as many cells as its number.
        /// For the first route that yields something, it returns the empty -1 cells on it that lie
        /// outside the territory of every numbered cell on that route, leaving out the four grid
        /// corners. Each returned cell is tagged 400 when the route holds exactly two numbered
        /// cells and 401 otherwise; a cell numbered 3 with a 3-cell route is passed over.
        /// </summary>
        private List<int[]> AdditionalSolution()
        {
            List<int[]> tempPath = new List<int[]>();
            List<int[]> dotPath = new List<int[]>();

            bool foundOne = false;
            for (int pt_y = 0; pt_y < gridDimensionY; pt_y++)
            {
                for (int pt_x = 0; pt_x < gridDimensionX; pt_x++)
                {
                    if (!currentData[pt_x, pt_y].Equals(string.Empty))
                    {
                        dotPath.Clear();
                        // routePath is shared with GetRoutePath, which extends it from the seed
                        // cell added here. turnOver is zeroed before every trace.
                        routePath.Clear();
                        routePath.Add(new Point(pt_x, pt_y));
                        turnOver = 0;
                        GetRoutePath(new Point(pt_x, pt_y), false);
                        // int.Parse reads the clue text as the expected route length.
                        if (routePath.Count == int.Parse(currentData[pt_x, pt_y])) continue;

                        // dotPath gathers the numbered cells that the traced route passes through.
                        for (int i = 0; i < routePath.Count; i++)
                        {
                            int val1 = routePath[i].X;
                            int val2 = routePath[i].Y;
                            if (!currentData[val1, val2].Equals(string.Empty)) dotPath.Add(new int[] { val1, val2 });
                        }
                        List<Point> newPath = new List<Point>();
                        for (int i = 0; i < routePath.Count; i++) newPath.Add(routePath[i]);

                        for (int i = 0; i < newPath.Count; i++)
                        {
                            bool withinTerritory = false;
                            int val1 = newPath[i].X;
                            int val2 = newPath[i].Y;
                            if (val1 == 0 && val2 == 0 || (val1 == 0 && val2 == (gridDimensionY - 1)) ||
                                (val1 == (gridDimensionX - 1) && val2 == 0) ||
                                ((val1 == (gridDimensionX - 1) && val2 == (gridDimensionY - 1)))) continue;

                            // Only empty cells still at -1 can be proposed.
                            if (currentData[val1, val2].Equals(string.Empty) && isHide[val1, val2] == -1)
                            {
                                // A cell qualifies only if WithinTerritory is false for every
                                // numbered cell in dotPath; one true result rejects it.
                                for (int j = 0; j < dotPath.Count; j++)
                                {
                                    withinTerritory = WithinTerritory(val1, val2, dotPath[j][0], dotPath[j][1]);
                                    if (withinTerritory) break;
                                }

                                // A qualifying cell is added only when dotPath is not empty, but
                                // it still sets foundOne, which stops every loop after this route.
                                if (!withinTerritory)
                                {
                                    if (dotPath.Count == 2) tempPath.Add(new int[] { val1, val2, 400 });
                                    else
                                    {
                                        if (dotPath.Count > 0) tempPath.Add(new int[] { val1, val2, 401 });
                                    }
                                    foundOne = true;
                                }
                            }
                        }
                        if (foundOne) break;
                    }
                    if (foundOne) break;
                }
                if (foundOne) break;
            }
            dotPath.Clear();
            return tempPath;
        }

        /// <summary>
        /// Looks for a group of cells marked 1 that has exactly two hideable ways out, and tries
        /// each way out as a guess. It runs only when hideSize minus the number of cells from
        /// GetWholePath is between 2 and 8. With hideSize 20, 15 marked cells give 5 and the search
        /// runs, while 11 give 9 and it returns an empty list.
        /// </summary>
        private List<int[]> AdditionalSolution1()
        {
            List<int[]> tempPath = new List<int[]>();
            List<Point> holdPath = GetWholePath();
            if (hideSize - holdPath.Count > 8 || hideSize - holdPath.Count < 2) return tempPath;

            // holdPath is reused as the set of marked cells already walked, so each connected
            // group is traced only once.
            holdPath.Clear();
            for (int pt_y = 0; pt_y < gridDimensionY; pt_y++)
            {
                for (int pt_x = 0; pt_x < gridDimensionX; pt_x++)
                {
                    orgPoint = new Point(pt_x, pt_y);
                    if (holdPath.IndexOf(orgPoint) == -1)
                    {
                        if (currentData[pt_x, pt_y].Equals(string.Empty) && isHide[pt_x, pt_y] == 1)
                        {
                            routePath.Clear();
                            routePath.Add(orgPoint);
                            turnOver = 0;
                            // GetRoutePath with true collects the group of orgPoint into
                            // routePath, and every member goes into holdPath.
                            GetRoutePath(orgPoint, true);
                            List<Point> newPath = new List<Point>();
                            for (int i = 0; i < routePath.Count; i++) holdPath.Add(routePath[i]);

                            // Gathers the distinct neighbours of the group that are empty, at -1
                            // and accepted by CanHide.
                            for (int i = 0; i < routePath.Count; i++)
                            {
                                int val1, val2;
                                val1 = routePath[i].X;
                                val2 = routePath[i].Y;
                                if (val1 > 0 && isHide[val1 - 1, val2] == -1 &&
                                    currentData[val1 - 1, val2].Equals(string.Empty) && CanHide(val1 - 1, val2) &&
                                    newPath.IndexOf(new Point(val1 - 1, val2)) == -1) newPath.Add(new Point(val1 - 1, val2));
                                if (val1 < (gridDimensionX - 1) && isHide[val1 + 1, val2] == -1 &&
                                    currentData[val1 + 1, val2].Equals(string.Empty) && CanHide(val1 + 1, val2) &&
                                    newPath.IndexOf(new Point(val1 + 1, val2)) == -1) newPath.Add(new Point(val1 + 1, val2));
                                if (val2 > 0 && isHide[val1, val2 - 1] == -1 &&
                                    currentData[val1, val2 - 1].Equals(string.Empty) && CanHide(val1, val2 - 1) &&
                                    newPath.IndexOf(new Point(val1, val2 - 1)) == -1) newPath.Add(new Point(val1, val2 - 1));
                                if (val2 < (gridDimensionY - 1) && isHide[val1, val2 + 1] == -1 &&
                                    currentData[val1, val2 + 1].Equals(string.Empty) && CanHide(val1, val2 + 1) &&
                                    newPath.IndexOf(new Point(val1, val2 + 1)) == -1) newPath.Add(new Point(val1, val2 + 1));
                            }

                            // With exactly two exits, each one is marked 1 in turn and tested with
                            // a nested CanSolvePuzzle(1), which does not call AdditionalSolution1
                            // itself.
                            if (newPath.Count == 2)
                            {
                                int[,] orgHidden = new int[maxDim, maxDim];
                                Array.Copy(isHide, orgHidden, isHide.Length);
                                for (int i = 0; i < newPath.Count; i++)
                                {
                                    isHide[newPath[i].X, newPath[i].Y] = 1;
                                    tempPath = CanSolvePuzzle(1);
                                    if (canSolve)
                                    {
                                        // In placeMode 0 or 2, the result is only returned.
                                        // Otherwise Control.Invoke runs followSolvePuzzleDelegate
                                        // on the form's UI thread and waits for it. The third
                                        // argument changes from one strategy to the next: 4 here,
                                        // and 5 to 9 or 13 elsewhere in this file.
                                        if (placeMode == 0 || placeMode == 2) break;
                                        this.Invoke(followSolvePuzzleDelegate,
                                                new object[] { 2, 3, 4, tempPath });
                                        break;
                                    }
                                    else
                                    {
                                        // A failed guess drops its results and restores the board
                                        // saved before the first guess, so the second exit is
                                        // tried on the same board.
                                        tempPath.Clear();
                                        routeData.Clear();
                                        isHide[newPath[i].X, newPath[i].Y] = -1;
                                        Array.Copy(orgHidden, isHide, isHide.Length);
                                    }
                                }
                            }
                        }
                    }
                    // canSolve, set by the nested solve, stops both scans.
                    if (canSolve) break;
                }
                if (canSolve) break;
            }
            holdPath.Clear();
            return tempPath;
        }

        //多区域是，都需要串联的情况
        private List<int[]> AdditionalSolution2()
        {
            // For each empty -1 cell that has an empty -1 neighbour, marks the cell 1 and picks
            // one -1 neighbour. If CanHide then rejects that neighbour, it tests the guess with a
            // nested CanSolvePuzzle(2), which can use AdditionalSolution1 but not this method. The
            // first success ends the scan; in every other case the cell goes back to -1.
            List<int[]> tempPath = new List<int[]>();
            int val1, val2;
            // orgHidden is the board on entry. Each failed trial copies it back.
            int[,] orgHidden = new int[maxDim, maxDim];
            Array.Copy(isHide, orgHidden, isHide.Length);
            for (int pt_y = 0; pt_y < gridDimensionY; pt_y++)
            {
                for (int pt_x = 0; pt_x < gridDimensionX; pt_x++)
                {
                    if (isHide[pt_x, pt_y] == -1 && currentData[pt_x, pt_y].Equals(string.Empty))
                    {
                        if ((pt_x > 0 && isHide[pt_x - 1, pt_y] == -1 &&
                            currentData[pt_x - 1, pt_y].Equals(string.Empty)) ||
                            (pt_x < (gridDimensionX - 1) && isHide[pt_x + 1, pt_y] == -1 &&
                            currentData[pt_x + 1, pt_y].Equals(string.Empty)) ||
                            (pt_y > 0 && isHide[pt_x, pt_y - 1] == -1 &&
                            currentData[pt_x, pt_y - 1].Equals(string.Empty)) ||
                            (pt_y < (gridDimensionY - 1) && isHide[pt_x, pt_y + 1] == -1 &&
                            currentData[pt_x, pt_y + 1].Equals(string.Empty)))
                        {
                            isHide[pt_x, pt_y] = 1;
                            // val1 and val2 start at the cell itself. The direction checks below
                            // look only at isHide, not at currentData, so a cell with -1 cells to
                            // its left and below ends up pointing at the one below.
                            val1 = pt_x;
                            val2 = pt_y;
                            // A later check overrides an earlier one, so the last matching
                            // direction gives the neighbour.
                            if (pt_x > 0 && isHide[pt_x - 1, pt_y] == -1) val1 = pt_x - 1;
                            if (pt_x < (gridDimensionX - 1) && isHide[pt_x + 1, pt_y] == -1) val1 = pt_x + 1;
                            if (pt_y > 0 && isHide[pt_x, pt_y - 1] == -1) { val1 = pt_x; val2 = pt_y - 1; }
                            if (pt_y < (gridDimensionY - 1) && isHide[pt_x, pt_y + 1] == -1) { val1 = pt_x; val2 = pt_y + 1; }

                            // CanHide is asked with the cell already marked, so a trial runs only
                            // when marking it blocks the chosen neighbour.
                            if (!CanHide(val1, val2))
                            {
                                tempPath = CanSolvePuzzle(2);
                                if (canSolve)
                                {
                                    if (placeMode == 0 || placeMode == 2) break;
                                    this.Invoke(followSolvePuzzleDelegate,
                                            new object[] { 2, 3, 5, tempPath });
                                    break;
                                }
                                else
                                {
                                    tempPath.Clear();
                                    routeData.Clear();
                                    isHide[pt_x, pt_y] = -1;
                                    Array.Copy(orgHidden, isHide, isHide.Length);
                                }
                            }
                            else isHide[pt_x, pt_y] = -1;
                        }
                        if (canSolve) break;
                    }
                }
                if (canSolve) break;
            }
            return tempPath;
        }

        //a final resort
        private List<int[]> AdditionalSolution50(List<Point> pts, int index)
        {
            // Tries each point of pts that CanHide allows as a single guess: marks it 1, runs
            // CanSolvePuzzle(5) and, on success, appends the point tagged 1999 to the returned
            // cells. A failed guess gets routeData back from the copy taken on entry.
            List<int[]> tempPath = new List<int[]>();
            List<int[]> savedRouteData = new List<int[]>();
            for (int i = 0; i < routeData.Count; i++) savedRouteData.Add(routeData[i]);

            for (int i = 0; i < pts.Count; i++)
            {
                if (CanHide(pts[i].X, pts[i].Y))
                {
                    isHide[pts[i].X, pts[i].Y] = 1;
                    tempPath = CanSolvePuzzle(5);
                    if (canSolve)
                    {
                        tempPath.Add(new int[] { pts[i].X, pts[i].Y, 1999 });
                        if (placeMode == 0 || placeMode == 2) break;
                        this.Invoke(followSolvePuzzleDelegate, new object[] { 2, 3, 6, tempPath });
                        break;
                    }
                    else
                    {
                        if (!canSolve)
                        {
                            tempPath.Clear();
                            routeData.Clear();
                            for(int j=0; j<savedRouteData.Count; j++) routeData.Add(savedRouteData[j]);
                        }
                    }
                    // On success the loop breaks before this reset, so isHide keeps the solved
                    // board. A failed point is reset from orgHide and set back to -1.
                    Array.Copy(orgHide, isHide, isHide.Length);
                    isHide[pts[i].X, pts[i].Y] = -1;
                    if (quitProcess || skipNext) break;
                }
            }
            return tempPath;
        }

        /// <summary>
        /// Guesses one cell at a time around the current marked path, then pairs and triples, then
        /// two-cell chains. Candidates are the hideable neighbours of the cells from GetWholePath1.
        /// Each candidate gets a nested CanSolvePuzzle(5) and, if that fails, a second trial
        /// through CanSolvePuzzle1(5); a success is tagged 2000. Any cancellation returns an empty
        /// list.
        /// </summary>
        private List<int[]> AdditionalSolution5()
        {
            List<int[]> tempPath = new List<int[]>();
            List<Point> holdPath = new List<Point>();
            int[,] orgHidden = new int[maxDim, maxDim];
            // orgHidden holds the board as it was on entry. Every failed guess restores it.
            Array.Copy(isHide, orgHidden, isHide.Length);
            // Guesses start from orgHide, the board saved at the end of the last CanSolvePuzzle
            // round, rather than from the board as it is on entry.
            Array.Copy(orgHide, isHide, isHide.Length);
            for (int i = 0; i < routePath.Count; i++)
            {
                holdPath.Add(routePath[i]);
            }
            List<Point> wholePath = GetWholePath1();
            List<Point> candidates = new List<Point>();
            List<Point> neighbours = new List<Point>();
            // Duplicates are dropped, so a cell next to two path cells becomes a single candidate.
            for (int i = 0; i < wholePath.Count; i++)
            {
                neighbours.Clear();
                neighbours = CanHidePath(wholePath[i]);
                for (int j = 0; j < neighbours.Count; j++)
                {
                    if (candidates.IndexOf(neighbours[j]) == -1) candidates.Add(neighbours[j]);
                }
            }

            for (int i = 0; i < candidates.Count; i++)
            {
                if (quitProcess || skipNext) break;

                if (CanHide(candidates[i].X, candidates[i].Y))
                {
                    isHide[candidates[i].X, candidates[i].Y] = 1;
                    tempPath = CanSolvePuzzle(5);
                    // If the candidate can no longer be hidden after the nested solve, the guess
                    // is discarded, the entry board restored and the candidate set back to -1.
                    if (!CanHide(candidates[i].X, candidates[i].Y))
                    {
                        tempPath.Clear();
                        routeData.Clear();
                        isHide = new int[maxDim, maxDim];
                        Array.Copy(orgHidden, isHide, orgHidden.Length);
                        isHide[candidates[i].X, candidates[i].Y] = -1;
                    }
                    else
                    {
                        // A failed first trial is retried from the restored board with the
                        // candidate marked again, through CanSolvePuzzle1(5).
                        if (!canSolve)
                        {
                            tempPath.Clear();
                            routeData.Clear();
                            isHide = new int[maxDim, maxDim];
                            Array.Copy(orgHidden, isHide, orgHidden.Length);
                            if (skipNext) break;

                            isHide[candidates[i].X, candidates[i].Y] = 1;
                            tempPath = CanSolvePuzzle1(5);
                        }
                        if (canSolve)
                        {
                            tempPath.Add(new int[] { candidates[i].X, candidates[i].Y, 2000 });
                            if (placeMode == 0 || placeMode == 2) break;
                            this.Invoke(followSolvePuzzleDelegate, new object[] { 2, 3, 7, tempPath });
                            break;
                        }
                        else
                        {
                            tempPath.Clear();
                            routeData.Clear();
                            isHide = new int[maxDim, maxDim];
                            Array.Copy(orgHidden, isHide, orgHidden.Length);
                            isHide[candidates[i].X, candidates[i].Y] = -1;
                        }
                    }
                }
            }

            // A cancellation throws away any partial result.
            if (quitProcess || skipNext) tempPath.Clear();
            else
            {
                // When no single guess works and there are at least two candidates, pairs are
                // tried through AdditionalSolution51, which moves on to triples when there are
                // more than two. If that finds nothing too, each candidate is marked and its own
                // hideable neighbours are tried one at a time through AdditionalSolution50, which
                // makes a two-cell guess.
                if (!canSolve && candidates.Count > 1)
                {
                    tempPath = AdditionalSolution51(candidates);
                    if(tempPath.Count == 0 && routeData.Count == 0)
                    {
                        neighbours.Clear();
                        for(int i=0; i<candidates.Count; i++)
                        {
                            if(skipNext) break;

                            if (CanHide(candidates[i].X, candidates[i].Y))
                            {
                                // The cell stays marked during the two-step search and is reset
                                // unless AdditionalSolution50 finds something.
                                isHide[candidates[i].X, candidates[i].Y] = 1;
                                neighbours = CanHidePath(candidates[i]);
                                if (neighbours.Count != 0)
                                {
                                    tempPath = AdditionalSolution50(neighbours, i);
                                    if (tempPath.Count > 0 || routeData.Count>0)
                                        break;
                                }
                                isHide[candidates[i].X, candidates[i].Y] = -1;
                            }
                        }
                    }
                }
            }

            candidates.Clear();
            return tempPath;
        }

        /// <summary>
        /// Lists every cell marked 1 in row order, but drops the cells IsIsolated(0, ...) reports
        /// when there are three or more of them. Two isolated cells are kept at the end of the
        /// list; three are all left out.
        /// </summary>
        private List<Point> GetWholePath()
        {
            List<Point> pts = new List<Point>(), pts1 = new List<Point>();
            for (int pt_y = 0; pt_y < gridDimensionY; pt_y++)
            {
                for (int pt_x = 0; pt_x < gridDimensionX; pt_x++)
                {
                    if (isHide[pt_x, pt_y] == 1)
                    {
                        if (IsIsolated(0, pt_x, pt_y)) pts1.Add(new Point(pt_x, pt_y));
                        else pts.Add(new Point(pt_x, pt_y));
                    }
                }
            }
            if (pts1.Count < 3)
            {
                for (int i = 0; i < pts1.Count; i++) pts.Add(pts1[i]);
            }
            pts1.Clear();
            return pts;
        }

        /// <summary>
        /// Lists all cells marked 1 in row order, with no isolation filter.
        /// </summary>
        private List<Point> GetWholePath0()
        {
            List<Point> pts = new List<Point>();
            for (int pt_y = 0; pt_y < gridDimensionY; pt_y++)
            {
                for (int pt_x = 0; pt_x < gridDimensionX; pt_x++)
                {
                    if (isHide[pt_x, pt_y] == 1) pts.Add(new Point(pt_x, pt_y));
                }
            }
            return pts;
        }

        /// <summary>
        /// Works like GetWholePath, then appends each cell at 0 for which IsIsolated(3, ...) is
        /// false, skipping any already listed. AdditionalSolution5 builds its candidate set from
        /// the neighbours of these cells.
        /// </summary>
        private List<Point> GetWholePath1()
        {
            List<Point> pts = new List<Point>(), pp = new List<Point>();
            List<Point> pts1 = new List<Point>();
            for (int pt_y = 0; pt_y < gridDimensionY; pt_y++)
            {
                for (int pt_x = 0; pt_x < gridDimensionX; pt_x++)
                {
                    if (isHide[pt_x, pt_y] == 1)
                    {
                        if (IsIsolated(0, pt_x, pt_y)) pts1.Add(new Point(pt_x, pt_y));
                        else pts.Add(new Point(pt_x, pt_y));
                    }
                    else
                    {
                        if (isHide[pt_x, pt_y] == 0)
                        {
                            if (!IsIsolated(3, pt_x, pt_y))
                            {
                                pp.Add(new Point(pt_x, pt_y));
                            }
                        }
                    }
                }
            }
            if (pts1.Count < 3)
            {
                for (int i = 0; i < pts1.Count; i++) pts.Add(pts1[i]);
            }
            pts1.Clear();
            for (int i = 0; i < pp.Count; i++)
            {
                if (pts.IndexOf(pp[i]) == -1) pts.Add(pp[i]);
            }
            pp.Clear();
            return pts;
        }

        /// <summary>
        /// Returns the orthogonal neighbours of pt, in left, right, up, down order, that are empty,
        /// at -1 and accepted by CanHide. Bounds checks skip cells beyond the grid edge, so a
        /// corner yields at most two.
        /// </summary>
        private List<Point> CanHidePath(Point pt)
        {
            List<Point> newPath = new List<Point>();
            int val1 = pt.X;
            int val2 = pt.Y;
            if (val1 > 0 && isHide[val1 - 1, val2] == -1 &&
                currentData[val1 - 1, val2].Equals(string.Empty) && CanHide(val1 - 1, val2) &&
                newPath.IndexOf(new Point(val1 - 1, val2)) == -1) newPath.Add(new Point(val1 - 1, val2));
            if (val1 < (gridDimensionX - 1) && isHide[val1 + 1, val2] == -1 &&
                currentData[val1 + 1, val2].Equals(string.Empty) && CanHide(val1 + 1, val2) &&
                newPath.IndexOf(new Point(val1 + 1, val2)) == -1) newPath.Add(new Point(val1 + 1, val2));
            if (val2 > 0 && isHide[val1, val2 - 1] == -1 &&
                currentData[val1, val2 - 1].Equals(string.Empty) && CanHide(val1, val2 - 1) &&
                newPath.IndexOf(new Point(val1, val2 - 1)) == -1) newPath.Add(new Point(val1, val2 - 1));
            if (val2 < (gridDimensionY - 1) && isHide[val1, val2 + 1] == -1 &&
                currentData[val1, val2 + 1].Equals(string.Empty) && CanHide(val1, val2 + 1) &&
                newPath.IndexOf(new Point(val1, val2 + 1)) == -1) newPath.Add(new Point(val1, val2 + 1));
            return newPath;
        }

        /// <summary>
        /// Does the same neighbour scan as CanHidePath but without the CanHide test, so it can
        /// return cells that CanHide would reject.
        /// </summary>
        private List<Point> CanHidePath1(Point pt)
        {
            List<Point> newPath = new List<Point>();
            int val1 = pt.X;
            int val2 = pt.Y;
            if (val1 > 0 && isHide[val1 - 1, val2] == -1 && currentData[val1 - 1, val2].Equals(string.Empty) &&
                newPath.IndexOf(new Point(val1 - 1, val2)) == -1) newPath.Add(new Point(val1 - 1, val2));
            if (val1 < (gridDimensionX - 1) && isHide[val1 + 1, val2] == -1 && currentData[val1 + 1, val2].Equals(string.Empty) &&
                newPath.IndexOf(new Point(val1 + 1, val2)) == -1) newPath.Add(new Point(val1 + 1, val2));
            if (val2 > 0 && isHide[val1, val2 - 1] == -1 && currentData[val1, val2 - 1].Equals(string.Empty) &&
                newPath.IndexOf(new Point(val1, val2 - 1)) == -1) newPath.Add(new Point(val1, val2 - 1));
            if (val2 < (gridDimensionY - 1) && isHide[val1, val2 + 1] == -1 && currentData[val1, val2 + 1].Equals(string.Empty) &&
                newPath.IndexOf(new Point(val1, val2 + 1)) == -1) newPath.Add(new Point(val1, val2 + 1));
            return newPath;
        }

        /// <summary>
        /// Tries every pair i &lt; j of pts as a joint guess and runs the deduction rounds by hand
        /// instead of through CanSolvePuzzle, applying each round's findings straight to isHide and
        /// orgHide. A solved pair adds its two cells tagged 2001 and 2002. When no pair works and
        /// there are more than two points, triples from AdditionalSolution52 are returned instead.
        /// </summary>
        private List<int[]> AdditionalSolution51(List<Point> pts)
        {
            bool solved = false;
            List<int[]> tempPath = new List<int[]>();
            // orgHidden keeps the entry board and savedOrgHide keeps orgHide. Both are changed
            // during a trial and restored after each failed pair.
            int[,] orgHidden = new int[maxDim, maxDim];
            int[,] savedOrgHide = new int[maxDim, maxDim];
            // Trials start from orgHide. savedRouteData lets each failed pair leave routeData as
            // it was on entry.
            Array.Copy(isHide, orgHidden, isHide.Length);
            Array.Copy(orgHide, isHide, isHide.Length);
            Array.Copy(orgHide, savedOrgHide, orgHide.Length);
            List<int[]> savedRouteData = new List<int[]>();
            for (int i = 0; i < routeData.Count; i++)
            {
                savedRouteData.Add(routeData[i]);
            }
            for (int i = 0; i < pts.Count; i++)
            {
                for (int j = i + 1; j < pts.Count; j++)
                {
                    // The second cell is checked with the first already marked, so a pair that
                    // cannot both be hidden is skipped without running the rounds.
                    isHide[pts[i].X, pts[i].Y] = 1;
                    if (!CanHide(pts[j].X, pts[j].Y))
                    {
                        isHide[pts[i].X, pts[i].Y] = -1;
                        continue;
                    }

                    isHide[pts[j].X, pts[j].Y] = 1;
                    // Writing the pair into orgHide as well as isHide keeps it through the reset
                    // at the start of each round.
                    orgHide[pts[i].X, pts[i].Y] = 1;
                    orgHide[pts[j].X, pts[j].Y] = 1;
                    // The cvData length and cvCount are recorded, so a failed pair can remove the
                    // entries it added.
                    int roundCount = 0, cCount1 = cvData.Count, oCount1 = cvCount;
                    do
                    {
                        if (skipNext) break;

                        // Each round restarts from orgHide. Cells settled by the trial must
                        // therefore be written into orgHide too, or the next round would lose
                        // them. The loop runs at most hideSize + 1 rounds.
                        Array.Copy(orgHide, isHide, isHide.Length);
                        tempPath = NextSolution();
                        if (quitProcess || skipNext) break;

                        // The fallbacks here stop at AdditionalSolution4, so this trial never
                        // calls AdditionalSolution5, which called this method.
                        if (routeData.Count == 0 && tempPath.Count == 0)
                        {
                            tempPath = AdditionalSolution();
                            if (routeData.Count == 0 && tempPath.Count == 0) tempPath = AdditionalSolution1();
                            if (routeData.Count == 0 && tempPath.Count == 0) tempPath = AdditionalSolution2();
                            if (routeData.Count == 0 && tempPath.Count == 0) tempPath = AdditionalSolution3();
                            if (routeData.Count == 0 && tempPath.Count == 0) tempPath = AdditionalSolution4();
                        }

                        if (tempPath.Count > 0)
                        {
                            // Entries that land on numbered cells are not marked and are taken out
                            // of tempPath. Indices are removed from the highest down so earlier
                            // ones stay valid: removing 3 before 1 keeps index 1 pointing at the
                            // same entry.
                            List<int> removePath = new List<int>();
                            for (int k = 0; k < tempPath.Count; k++)
                            {
                                int val1 = tempPath[k][0];
                                int val2 = tempPath[k][1];
                                if (currentData[val1, val2].Equals(string.Empty))
                                {
                                    isHide[val1, val2] = 1;
                                    orgHide[val1, val2] = 1;
                                    // These cvData entries are added as the trial goes, before the
                                    // pair is known to succeed; a failed pair drops them again.
                                    if (placeMode == 3)
                                    {
                                        Point point = new Point(val1, val2);
                                        if (foreRotate || backRotate || doubleRotate) point = Transformation(val1, val2);
                                        cvData.Add(new int[] { point.X, point.Y, 1, -1, cvCount });
                                        cvCount++;
                                    }
                                }
                                else
                                {
                                    removePath.Add(k);
                                }
                            }
                            for (int k = removePath.Count - 1; k >= 0; k--)
                            {
                                tempPath.RemoveAt(removePath[k]);
                            }
                        }
                        if (routeData.Count > 0)
                        {
                            for (int k = 0; k < routeData.Count; k++)
                            {
                                int val1 = routeData[k][0];
                                int val2 = routeData[k][1];
                                isHide[val1, val2] = 0;
                                orgHide[val1, val2] = 0;
                                if (placeMode == 3)
                                {
                                    Point point = new Point(val1, val2);
                                    if (foreRotate || backRotate || doubleRotate) point = Transformation(val1, val2);
                                    cvData.Add(new int[] { point.X, point.Y, 0, -1, cvCount });
                                    cvCount++;
                                }
                            }
                        }

                        if (IsAllSolved(0))
                        {
                            solved = true;
                            break;
                        }

                        // A round that finds nothing ends the trial unsolved.
                        if (routeData.Count == 0 && tempPath.Count == 0) break;

                        roundCount++;
                    } while (roundCount <= hideSize);

                    if (solved)
                    {
                        tempPath.Add(new int[] { pts[i].X, pts[i].Y, 2001 });
                        tempPath.Add(new int[] { pts[j].X, pts[j].Y, 2002 });
                        if (placeMode == 0 || placeMode == 2) break;
                        this.Invoke(followSolvePuzzleDelegate, new object[] { 2, 3, 8, tempPath });
                        break;
                    }
                    else
                    {
                        // Rollback for a failed pair: cvData is cut back to its recorded length,
                        // cvCount is restored, both boards get their entry copies back, and the
                        // caller's routeData is restored.
                        tempPath.Clear();
                        cvData.RemoveRange(cCount1, cvData.Count - cCount1);
                        cvCount = oCount1;
                        Array.Copy(orgHidden, isHide, orgHidden.Length);
                        Array.Copy(savedOrgHide, orgHide, savedOrgHide.Length);
                        isHide[pts[i].X, pts[i].Y] = -1;
                        isHide[pts[j].X, pts[j].Y] = -1;
                        routeData.Clear();
                        for (int k = 0; k < savedRouteData.Count; k++) routeData.Add(savedRouteData[k]);
                        if (quitProcess || skipNext) break;
                    }
                }
                if (solved || quitProcess || skipNext) break;
            }

            if (quitProcess || skipNext) tempPath.Clear();
            else
            {
                if (!solved)
                {
                    // Triples need at least three points. Entries from AdditionalSolution52 are
                    // appended to whatever tempPath holds.
                    if (pts.Count > 2)
                    {
                        List<int[]> path = AdditionalSolution52(pts);
                        for (int i = 0; i < path.Count; i++) tempPath.Add(path[i]);
                    }
                }
            }
            return tempPath;
        }

        /// <summary>
        /// Tries every triple i &lt; j &lt; k of pts as a joint guess, keeping only triples where
        /// each next cell can still be hidden after the earlier ones are marked. Each triple gets a
        /// nested CanSolvePuzzle(5), then a second try with CanSolvePuzzle1(5). A success tags the
        /// three cells 2003, 2004 and 2005. Any cancellation returns an empty list.
        /// </summary>
        private List<int[]> AdditionalSolution52(List<Point> pts)
        {
            List<int[]> tempPath = new List<int[]>();
            int[,] orgHidden = new int[maxDim, maxDim];
            Array.Copy(isHide, orgHidden, isHide.Length);
            // The first trial of each triple runs on orgHide. Later restores copy orgHidden, the
            // board as it was on entry.
            Array.Copy(orgHide, isHide, isHide.Length);
            List<int[]> savedRouteData = new List<int[]>();
            for (int i = 0; i < routeData.Count; i++) savedRouteData.Add(routeData[i]);

            for (int i = 0; i < pts.Count; i++)
            {
                for (int j = i + 1; j < pts.Count; j++)
                {
                    for (int k = j + 1; k < pts.Count; k++)
                    {
                        isHide[pts[i].X, pts[i].Y] = 1;
                        // continue only moves on to the next k, so the same i, j pair is checked
                        // again for each k.
                        if (!CanHide(pts[j].X, pts[j].Y))
                        {
                            isHide[pts[i].X, pts[i].Y] = -1;
                            continue;
                        }

                        isHide[pts[j].X, pts[j].Y] = 1;
                        if (!CanHide(pts[k].X, pts[k].Y))
                        {
                            isHide[pts[i].X, pts[i].Y] = -1;
                            isHide[pts[j].X, pts[j].Y] = -1;
                            continue;
                        }

                        isHide[pts[k].X, pts[k].Y] = 1;
                        tempPath = CanSolvePuzzle(5);
                        if (canSolve)
                        {
                            tempPath.Add(new int[] { pts[i].X, pts[i].Y, 2003 });
                            tempPath.Add(new int[] { pts[j].X, pts[j].Y, 2004 });
                            tempPath.Add(new int[] { pts[k].X, pts[k].Y, 2005 });
                            if (placeMode == 0 || placeMode == 2) break;
                            this.Invoke(followSolvePuzzleDelegate, new object[] { 2, 3, 9, tempPath });
                            break;
                        }
                        else
                        {
                            // The second attempt rebuilds the board from the entry copy, marks the
                            // three cells again and restores routeData before calling
                            // CanSolvePuzzle1(5).
                            Array.Copy(orgHidden, isHide, isHide.Length);
                            tempPath.Clear();
                            isHide[pts[i].X, pts[i].Y] = 1;
                            isHide[pts[j].X, pts[j].Y] = 1;
                            isHide[pts[k].X, pts[k].Y] = 1;
                            routeData.Clear();
                            for (int m = 0; m < savedRouteData.Count; m++) routeData.Add(savedRouteData[m]);
                            if (skipNext) break;

                            tempPath = CanSolvePuzzle1(5);
                            if (canSolve)
                            {
                                tempPath.Add(new int[] { pts[i].X, pts[i].Y, 2003 });
                                tempPath.Add(new int[] { pts[j].X, pts[j].Y, 2004 });
                                tempPath.Add(new int[] { pts[k].X, pts[k].Y, 2005 });
                                if (placeMode == 0 || placeMode == 2) break;
                                this.Invoke(followSolvePuzzleDelegate,
                                        new object[] { 2, 3, 13, tempPath });
                                break;
                            }
                            else
                            {
                                // When both attempts fail, the entry board is restored with the
                                // three cells at -1, ready for the next triple.
                                Array.Copy(orgHidden, isHide, isHide.Length);
                                tempPath.Clear();
                                isHide[pts[i].X, pts[i].Y] = -1;
                                isHide[pts[j].X, pts[j].Y] = -1;
                                isHide[pts[k].X, pts[k].Y] = -1;
                                routeData.Clear();
                                for (int m = 0; m < savedRouteData.Count; m++) routeData.Add(savedRouteData[m]);
                                if (quitProcess || skipNext) break;
                            }
                        }
                    }
                    // A success breaks only the innermost loop, so canSolve is checked here and
                    // below to leave the two outer loops as well.
                    if (canSolve || quitProcess || skipNext) break;
                }
                if (canSolve || quitProcess || skipNext) break;
            }

            // A cancellation throws away any partial result.
            if (quitProcess || skipNext) tempPath.Clear();

            return tempPath;
        }
    }
}
