/*
 * Drives automatic solving of the canal puzzle grid and handles the form's new-solve, stop, undo,
 * redo, close, menu and keypad buttons. SolveAllAtOnce runs on a worker thread and calls
 * SolvePuzzle repeatedly; SolvePuzzle tries a chain of deduction routines, writes decided cells
 * into isHide and orgHide (1 is shown with backColor, 0 with the canal lineColor, -1 is undecided)
 * and appends each change to cvData as {x, y, new state, previous state, counter}. When no routine
 * makes progress, it turns the board a quarter turn, then the opposite quarter turn, then a half
 * turn, discarding history since the pass began, and retries. Undo and redo walk cvData and swap
 * each entry's two state fields, and all UI updates from the worker go through Invoke.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace Canal
{
    /// <summary>
    /// コナル（運河）
    /// </summary>
    public partial class Form1 : Form
    {
        /// <summary>
        /// 解を求めるメイン関数
        /// </summary>
        private void SolvePuzzle()
        {
            // skipSolve holds NextSolution1 strategy indexes that are not to be tried again, and
            // nxtSol gathers every cell reported during this call; both start empty for each call.
            skipSolve.Clear();
            nxtSol.Clear();
            List<int[]> list;
            while (true)
            {
                // cCount and oCount record the history length and position at the start of each
                // round, so a quit or a board rotation can cut cvData back to exactly this point.
                cCount = cvData.Count;
                oCount = cvCount;
                // routeData is cleared because the solution routines add to it; its cells are
                // applied below as canal cells (state 0), while the returned list holds cells
                // applied as state 1.
                routeData.Clear();

                list = NextSolution();
                // A final {-1, -1} entry is a sentinel; it is removed, the remaining cells are
                // reported with code {0, 6, 0} and copied into nxtSol, and the call ends without
                // writing any history.
                if (list.Count > 0 && list[list.Count - 1][0] == -1 && list[list.Count - 1][1] == -1)
                {
                    list.RemoveAt(list.Count - 1);
                    this.Invoke(followSolvePuzzleDelegate, new object[] { 0, 6, 0, list });
                    for (int i = 0; i < list.Count; i++)
                    {
                        nxtSol.Add(list[i]);
                    }
                    return;
                }
                if (quitProcess)
                {
                    // Cutting cvData back to cCount means a cancelled pass leaves no partial
                    // history.
                    cvData.RemoveRange(cCount, cvData.Count - cCount); // solvePuzzle()で付加した分の履歴を削除する
                    cvCount = oCount;      // cvDataの位置を solvePuzzle()前に戻す
                    undoCount = cvData.Count;  // cvData.Countに戻す
                    return;
                }
                // Fallback chain: each AdditionalSolution routine runs only when every earlier one
                // produced neither state-1 cells nor canal cells, so the first routine that yields
                // anything wins.
                if (routeData.Count == 0 && list.Count == 0)
                {
                    list = AdditionalSolution();
                    if (routeData.Count == 0 && list.Count == 0)
                    {
                        list = AdditionalSolution1();
                        if (routeData.Count == 0 && list.Count == 0)
                        {
                            list = AdditionalSolution2();
                            if (routeData.Count == 0 && list.Count == 0)
                            {
                                list = AdditionalSolution3();
                                if (routeData.Count == 0 && list.Count == 0)
                                {
                                    list = AdditionalSolution4();
                                }
                            }
                        }
                    }
                }
                // Only cells with no clue that are not already 1 in orgHide are applied and
                // recorded; the others are collected in idx and removed afterward in descending
                // order so earlier removals do not shift later indexes (idx {1, 3} removes 3, then
                // 1).
                if (list.Count > 0)
                {
                    List<int> idx = new List<int>();
                    Point p;
                    for (int i = 0; i < list.Count; i++)
                    {
                        nxtSol.Add(list[i]);
                        int x = list[i][0];
                        int y = list[i][1];
                        if (currentData[x, y].Equals(string.Empty) && orgHide[x, y] != 1)
                        {
                            isHide[x, y] = 1;
                            orgHide[x, y] = 1;
                            p = new Point(x, y);
                            // While any rotation flag is set, the coordinates written to cvData go
                            // through Transformation, whereas isHide and orgHide stay in
                            // rotated-board coordinates.
                            if (foreRotate || backRotate || doubleRotate)
                            {
                                p = Transformation(x, y);
                            }
                            x = p.X;
                            y = p.Y;
                            // Element 3 is -1 because the cell was undecided before, and element 5
                            // is the running cvCount, which undo and redo use to group entries.
                            cvData.Add(new int[] { x, y, 1, -1, cvCount });
                            cvCount++;
                        }
                        else
                            idx.Add(i);
                    }
                    for (int i = idx.Count - 1; i >= 0; i--)
                    {
                        list.RemoveAt(idx[i]);
                    }
                    undoCount = cvData.Count;
                }
                // remain collects the canal cells recorded in this step; it is merged with later
                // routeData in the strategy branch below.
                List<int[]> remain = new List<int[]>();
                for (int i = 0; i < routeData.Count; i++)
                {
                    int x = routeData[i][0];
                    int y = routeData[i][1];
                    // Only cells not already 0 are recorded, so a canal cell that is already known
                    // adds no history.
                    if (orgHide[x, y] != 0)
                    {
                        isHide[x, y] = 0;
                        orgHide[x, y] = 0;
                        Point p = new Point(x, y);
                        if (foreRotate || backRotate || doubleRotate)
                        {
                            p = Transformation(x, y);
                        }
                        cvData.Add(new int[] { p.X, p.Y, 0, -1, cvCount });
                        cvCount++;
                        remain.Add(routeData[i]);
                    }
                    // undoCount follows cvData.Count so that an undo starts from the newest entry.
                    undoCount = cvData.Count;
                }
                if (IsAllSolved(0))
                {          // これがないと、回転して(foreRotateに入って）から解けていてもわからない
                    // On success the result is reported with code {2, 3, 0} and isHide is copied
                    // into orgHide so both arrays agree before returning.
                    this.Invoke(followSolvePuzzleDelegate, new object[] { 2, 3, 0, list });
                    Array.Copy(isHide, orgHide, isHide.Length);
                    return;
                }
                if (routeData.Count > 0 || list.Count > 0)
                {
                    this.Invoke(followSolvePuzzleDelegate, new object[] { 1, 6, 0, list });
                }
                // canSolve is reset before the strategy search, which tests it; any progress ends
                // the while loop here, and code {0, 6, 20} is still reported after the loop.
                canSolve = false;
                if (routeData.Count != 0 || list.Count != 0)
                    break;

                int[,] isHide0 = new int[maxDim, maxDim];  // 変更の前に元の状態に戻すため
                Array.Copy(isHide, isHide0, isHide.Length);
                List<int[]> list0 = new List<int[]>();

                // Strategy search: NextSolution1 indexes 0 to 20 are tried in order, skipping
                // those in skipSolve, and the first candidate that IsPuzzleSolved accepts with
                // canSolve set ends the search.
                for (int index = 0; index < 21; index++)
                {
                    if (skipSolve.IndexOf(index) == -1)
                    {
                        // Per-strategy reset; currentIndex = -1 makes the do loop start its scan
                        // before the first cell.
                        timeCount2 = 0;
                        skipNext = false;
                        currentIndex = -1;
                        do
                        {
                            routeData.Clear();
                            list0.Clear();
                            list0 = NextSolution1(index);
                            // When NextSolution1 yields something and skipNext is not set, the
                            // index is marked in skipSolve and the candidate is checked by
                            // IsPuzzleSolved, with addSolve true only for that call.
                            if (!skipNext)
                            {
                                if (routeData.Count > 0 || list0.Count > 0)
                                {
                                    if (skipSolve.IndexOf(index) == -1)
                                    {
                                        skipSolve.Add(index);
                                    }
                                    addSolve = true;
                                    list0 = IsPuzzleSolved(list0, index);
                                    addSolve = false;
                                }
                            }
                            // skipNext restores both arrays from the snapshot and abandons this
                            // strategy, leaving the index in skipSolve if it was added above.
                            if (skipNext)
                            {
                                Array.Copy(isHide0, isHide, isHide0.Length);
                                Array.Copy(isHide0, orgHide, isHide0.Length);
                                break;
                            }
                            if (canSolve)
                                break;
                            Array.Copy(isHide0, isHide, isHide0.Length); // 解けそうでなかったら戻す
                            Array.Copy(isHide0, orgHide, isHide0.Length);
                            // A failed candidate takes the index back out of skipSolve so it can
                            // be retried on later passes, except index 4, which is always put back
                            // and is not retried until skipSolve is cleared.
                            if (skipSolve.IndexOf(index) != -1)
                                skipSolve.Remove(index);
                            if (index == 4 && skipSolve.IndexOf(index) == -1)
                            {
                                skipSolve.Add(index);
                            }
                        } while (currentIndex < (gridDimensionX * gridDimensionY) - 1);
                        if (canSolve)
                            break;
                    }
                }
                // On success, list0 cells not already in list are appended and routeData cells are
                // merged into remain without duplicates, since IsExist compares coordinates; the
                // merged set then replaces routeData and is applied.
                if (canSolve)
                {
                    if (list0.Count > 0)
                    {
                        for (int index = 0; index < list0.Count; index++)
                        {
                            if (!IsExist(list, list0[index][0], list0[index][1]))
                            {
                                list.Add(list0[index]);
                            }
                        }
                    }
                    if (routeData.Count > 0)
                    {
                        for (int index = 0; index < routeData.Count; index++)
                        {
                            if (!IsExist(remain, routeData[index][0], routeData[index][1]))
                            {
                                remain.Add(routeData[index]);
                            }
                        }
                    }
                    routeData.Clear();
                    for (int i = 0; i < remain.Count; i++)
                        routeData.Add(remain[i]);
                    // Unlike the first apply step, these canal cells are recorded even if they are
                    // already 0.
                    for (int i = 0; i < routeData.Count; i++)
                    {
                        int x = routeData[i][0];
                        int y = routeData[i][1];
                        isHide[x, y] = 0;
                        orgHide[x, y] = 0;
                        Point p = new Point(x, y);
                        if (foreRotate || backRotate || doubleRotate)
                        {
                            p = Transformation(x, y);
                        }
                        cvData.Add(new int[] { p.X, p.Y, 0, -1, cvCount });  // cvData位置を前へ進める(黒マス)
                        cvCount++;
                        undoCount = cvData.Count;
                    }
                    if (list.Count > 0)
                    {
                        List<int> idx = new List<int>();
                        for (int i = 0; i < list.Count; i++)
                        {
                            nxtSol.Add(list[i]);
                            int x = list[i][0];
                            int y = list[i][1];
                            if (currentData[x, y].Equals(string.Empty) && orgHide[x, y] != 1)
                            {
                                isHide[x, y] = 1;
                                orgHide[x, y] = 1;
                                Point p = new Point(x, y);
                                if (foreRotate || backRotate || doubleRotate)
                                {
                                    p = Transformation(x, y);
                                }

                                cvData.Add(new int[] { p.X, p.Y, 1, -1, cvCount });  // cvData位置を前へ進める(スペース)
                                cvCount++;
                            }
                            else
                                idx.Add(i);
                        }
                        for (int i = idx.Count - 1; i >= 0; i--)
                        {
                            list.RemoveAt(idx[i]);
                        }
                        // With placeMode 0 or 2, undoCount is not moved and the method does not
                        // return here; execution falls through to the progress check below.
                        if (placeMode != 0 && placeMode != 2)
                            undoCount = cvData.Count;
                    }
                    if (placeMode != 0 && placeMode != 2)
                    {
                        this.Invoke(followSolvePuzzleDelegate, new object[] { 2, 3, 1, list });
                        return;
                    }
                }
                // When no strategy succeeded, the board goes back to the snapshot and
                // AdditionalSolution5 is tried last, with the same apply rules as the earlier
                // steps.
                if (!canSolve)
                {
                    Array.Copy(isHide0, isHide, isHide0.Length);
                    addSolve = true;
                    list = AdditionalSolution5();
                    addSolve = false;
                    for (int i = 0; i < routeData.Count; i++)
                    {
                        int x = routeData[i][0];
                        int y = routeData[i][1];
                        isHide[x, y] = 0;
                        orgHide[x, y] = 0;
                        Point p = new Point(x, y);
                        if (foreRotate || backRotate || doubleRotate)
                        {
                            p = Transformation(x, y);
                        }
                        x = p.X;
                        y = p.Y;

                        cvData.Add(new int[] { x, y, 0, -1, cvCount });  // cvData位置を前へ進める
                        cvCount++;
                        undoCount = cvData.Count;
                    }
                    if (list.Count > 0)
                    {
                        List<int> idx = new List<int>();
                        for (int i = 0; i < list.Count; i++)
                        {
                            nxtSol.Add(list[i]);
                            int x = list[i][0];
                            int y = list[i][1];
                            if (currentData[x, y].Equals(string.Empty) && orgHide[x, y] != 1)
                            {
                                isHide[x, y] = 1;
                                orgHide[x, y] = 1;
                                Point p = new Point(x, y);
                                if (foreRotate || backRotate || doubleRotate)
                                {
                                    p = Transformation(x, y);
                                }

                                x = p.X;
                                y = p.Y;
                                cvData.Add(new int[] { x, y, 1, -1, cvCount });  // cvData位置を前へ進める(スペース)
                                cvCount++;
                            }
                            else
                                idx.Add(i);
                        }
                        for (int i = idx.Count - 1; i >= 0; i--)
                        {
                            list.RemoveAt(idx[i]);
                        }
                        if (placeMode != 0 && placeMode != 2)
                            undoCount = cvData.Count;
                    }
                }
                // Progress from either branch ends the loop. Otherwise, after restoring the
                // snapshot, the board is scanned for a -1 cell, and a board with no undecided cell
                // also ends the loop without rotating.
                if (routeData.Count != 0 || list.Count != 0)
                    break;
                // 全てのマスで追加を調べてから回転か否かの決断をする
                Array.Copy(isHide0, isHide, isHide0.Length);
                bool hasUndecided = false;
                for (int y = 0; y < gridDimensionY; y++)
                {
                    for (int x = 0; x < gridDimensionX; x++)
                    {
                        if (isHide[x, y] == -1)
                        {
                            hasUndecided = true;
                            break;
                        }
                    }
                    if (hasUndecided)
                        break;
                }
                if (!hasUndecided)
                    break;
                // currentData0 receives the rotated clue grid for whichever rotation stage comes
                // next.
                string[,] currentData0 = new string[maxDim, maxDim];

                // Rotation stages run in order: none, foreRotate, backRotate, doubleRotate. After
                // doubleRotate has also failed, code {0, 3, 1} is reported and the call returns
                // with the rotation flags still set.
                if (doubleRotate)
                {
                    this.Invoke(followSolvePuzzleDelegate, new object[] { 0, 3, 1, list });
                    return;
                }
                else if (!backRotate)
                {
                    if (!foreRotate)
                    {
                        // First stage is a quarter turn: original cell (x, y) moves to
                        // (gridDimensionY0 - 1 - y, x) and width and height swap; with a 3 by 2
                        // original, (2, 0) goes to (1, 2) on a 2-wide, 3-tall board.
                        foreRotate = true;
                        gridDimensionX = gridDimensionY0;
                        gridDimensionY = gridDimensionX0;
                        orgHide = new int[maxDim, maxDim];
                        // orgHide is filled with the rotated decisions and then copied into a
                        // fresh isHide, so both arrays match the rotated board.
                        for (int y = 0; y < gridDimensionY0; y++)
                        {
                            for (int x = 0; x < gridDimensionX0; x++)
                            {
                                int i = gridDimensionY0 - 1 - y;
                                int j = x;
                                currentData0[i, j] = currentData[x, y];
                                orgHide[i, j] = isHide[x, y];
                            }
                        }
                        currentData = new string[maxDim, maxDim];
                        Array.Copy(currentData0, currentData, currentData0.Length);
                        isHide = new int[maxDim, maxDim];
                        Array.Copy(orgHide, isHide, orgHide.Length);
                        // A rotation invalidates the pass: skipSolve is cleared, cvData is cut
                        // back to cCount, and continue restarts the round on the rotated board.
                        skipSolve.Clear();
                        cvData.RemoveRange(cCount, cvData.Count - cCount);
                        cvCount = oCount;      // cvDataの位置を solvePuzzle()前に戻す
                        undoCount = cvData.Count;  // cvData.Countに戻す
                        continue;
                    }
                    else
                    {
                        // Second stage reads the already quarter-turned arrays with swapped
                        // indexes, which nets out to the opposite quarter turn of the original,
                        // new[a, b] = original[X0 - 1 - b, a]; with a 3 by 2 original, (2, 0) ends
                        // at (0, 0) and (0, 0) at (0, 2).
                        foreRotate = false;
                        backRotate = true;
                        gridDimensionX = gridDimensionY0;
                        gridDimensionY = gridDimensionX0;
                        orgHide = new int[maxDim, maxDim];
                        for (int x = 0; x < gridDimensionX0; x++)
                        {
                            for (int y = 0; y < gridDimensionY0; y++)
                            {
                                int i = gridDimensionY0 - 1 - y;
                                int j = gridDimensionX0 - 1 - x;
                                currentData0[i, j] = currentData[y, x];
                                orgHide[i, j] = isHide[y, x];
                            }
                        }
                        currentData = new string[maxDim, maxDim];
                        Array.Copy(currentData0, currentData, currentData0.Length);
                        isHide = new int[maxDim, maxDim];
                        Array.Copy(orgHide, isHide, orgHide.Length);
                        skipSolve.Clear();
                        cvData.RemoveRange(cCount, cvData.Count - cCount);
                        cvCount = oCount;      // cvDataの位置を solvePuzzle()前に戻す
                        undoCount = cvData.Count;  // cvData.Countに戻す
                        continue;
                    }
                }
                else
                {
                    // Third stage builds on the second and nets out to a half turn of the original
                    // at its own size, new[c, d] = original[X0 - 1 - c, Y0 - 1 - d]; with a 3 by 2
                    // original, (0, 0) ends at (2, 1).
                    foreRotate = false;
                    backRotate = false;
                    doubleRotate = true;
                    gridDimensionX = gridDimensionX0;
                    gridDimensionY = gridDimensionY0;
                    orgHide = new int[maxDim, maxDim];
                    for (int x = 0; x < gridDimensionX; x++)
                    {
                        for (int y = 0; y < gridDimensionY; y++)
                        {
                            int i = x;
                            int j = gridDimensionY - 1 - y;
                            currentData0[i, j] = currentData[y, x];
                            orgHide[i, j] = isHide[y, x];
                        }
                    }
                    currentData = new string[maxDim, maxDim];
                    Array.Copy(currentData0, currentData, currentData0.Length);
                    isHide = new int[maxDim, maxDim];
                    Array.Copy(orgHide, isHide, orgHide.Length);
                    skipSolve.Clear();
                    cvData.RemoveRange(cCount, cvData.Count - cCount);
                    cvCount = oCount;      // cvDataの位置を solvePuzzle()前に戻す
                    undoCount = cvData.Count;  // cvData.Countに戻す
                    continue;
                }
            }
            // Reached after any break from the loop, whether from progress or because no undecided
            // cell remained.
            this.Invoke(followSolvePuzzleDelegate, new object[] { 0, 6, 20, list });
        }

        /// <summary>
        /// 入力内容をすべてクリアして新規に入力する
        /// </summary>
        private void button5_Click(object sender, EventArgs e)
        {
            // Starts a full solve: a board with no clue at all is rejected, otherwise history is
            // reset and SolveAllAtOnce is launched on a new thread.
            ClearTableModification();
            bool allBlank = true;   // 盤面の数値が全てなければ～
            for (int y = 0; y < gridDimensionY; y++)
            {
                for (int x = 0; x < gridDimensionX; x++)
                {
                    if (!currentData[x, y].Equals(string.Empty))
                    {
                        allBlank = false;     // 1コの数値が入っている、つまり不適当ではない
                    }
                }
            }
            if (allBlank)
            {       // 全ての数値が空白
                SetStatusLabel(1, "パズルが不適当です");     // パズルが不適当
                return;
            }
            placeMode = 3;       // placeMode ⇒ 3（推論モード）
            SetStatusLabel(1, "考え中...");

            // History and counters restart from zero and quitProcess is cleared, because
            // SolvePuzzle rolls its history back whenever quitProcess is set.
            cvData.Clear();
            undoCount = redoCount = cvCount = 0;
            quitProcess = false;
            buttonEnabled.Clear();           // ボタン操作取り消し
            buttonEnabled.Add(9);
            EnableButtons();
            // While solving, tool strip buttons 0 to 5 are disabled and 6 onward enabled.
            for (int i = 0; i < toolStripButton.Length; i++)
            {
                if (i >= 6)
                    toolStripButton[i].Enabled = true;
                else
                    toolStripButton[i].Enabled = false;
            }
            quitSolve = false;
            isNext = false;
            this.Cursor = Cursors.WaitCursor;
            EnableTimer1(true);
            // SolveAllAtOnce and everything it calls run off the UI thread and reach controls
            // through Invoke; the wait cursor and timer are set before the thread starts.
            currentThread = new Thread(new ThreadStart(SolveAllAtOnce));
            currentThread.Start();
        }

        /// <summary>
        /// （処理を続けていること）を止める
        /// </summary>
        private void button6_Click(object sender, EventArgs e)
        {
            // In inference mode every recorded cell is reset to undecided and transparent, walking
            // cvData from newest to oldest. Each entry is rewritten in place by Insert then
            // RemoveAt as {x, y, -1, kept state, counter}. The kept state comes from element 3 for
            // entries past undoCount after an undo or past redoCount after a redo, and from
            // element 2 otherwise, so a later undo or redo, which reads element 3, can restore it.
            if (placeMode == 3)
            {
                skipSolve.Clear();
                int x, y, index;
                Point p;
                int exRedo = -1;
                for (int i = cvData.Count - 1; i >= 0; i--)
                {
                    x = cvData[i][0];
                    y = cvData[i][1];
                    p = new Point(x, y);
                    if (foreRotate || backRotate || doubleRotate)
                    {
                        p = Transformation(x, y);
                    }
                    x = p.X;
                    y = p.Y;
                    // currentIndex ends on the oldest entry's cell, which SelectTextBox highlights
                    // further down.
                    index = currentIndex = x + y * gridDimensionX;
                    textBox[index].BackColor = Color.Transparent;
                    isHide[x, y] = orgHide[x, y] = -1;
                    if (!tryUndo && !tryRedo)
                    {
                        cvData.Insert(i, new int[] { x, y, -1, cvData[i][2], cvData[i][4] });
                        cvData.RemoveAt(i + 1);
                    }
                    else if (tryUndo && !tryRedo)
                    {
                        if (i < undoCount)
                        {
                            cvData.Insert(i, new int[] { x, y, -1, cvData[i][2], cvData[i][4] });
                            cvData.RemoveAt(i + 1);
                        }
                        else
                        {
                            cvData.Insert(i, new int[] { x, y, -1, cvData[i][3], cvData[i][4] });
                            cvData.RemoveAt(i + 1);
                        }
                        // exRedo remembers any kept state above -1; after an undo with none,
                        // button 7 is disabled below.
                        if (cvData[i][3] > -1)
                            exRedo = cvData[i][3];
                    }
                    else if (!tryUndo && tryRedo)
                    {
                        if (i <= redoCount)
                            cvData.Insert(i, new int[] { x, y, -1, cvData[i][2], cvData[i][4] });
                        else
                            cvData.Insert(i, new int[] { x, y, -1, cvData[i][3], cvData[i][4] });
                        cvData.RemoveAt(i + 1);
                    }
                }
                // Rotation flags are cleared and CoordinateRotation is called, then undoCount
                // covers the whole history and the undo and redo flags are reset.
                foreRotate = false;
                backRotate = false;
                doubleRotate = false;   // 元に戻す
                CoordinateRotation();
                EnableButton(7, true);
                if (tryUndo && !tryRedo && exRedo < 0)
                {
                    EnableButton(7, false);
                }
                EnableButton(8, false);
                undoCount = cvData.Count;
                tryUndo = tryRedo = false;

            }
            else
            {
                // Outside inference mode every one of the maxDim by maxDim cells goes back to -1
                // and all history counters are zeroed.
                ClearTableModification();
                CoordinateRotation();
                for (int y = 0; y < maxDim; y++)
                {
                    for (int x = 0; x < maxDim; x++)
                    {
                        if (isHide[x, y] != -1)
                            isHide[x, y] = -1;
                        if (orgHide[x, y] != -1)
                            orgHide[x, y] = -1;
                    }
                }
                cvMode = -1;
                undoCount = redoCount = cvCount = 0;
            }
            EnableButton(6, false);
            // placeMode 20 switches back to 3 with the timer restarted, so the block below also
            // runs for it.
            if (placeMode == 20)
            {
                placeMode = 3;
                EnableTimer1(true);
            }
            if (placeMode == 3)
            {
                if (!button[3].Enabled)
                    EnableButton(3, true);
                if (!button[4].Enabled)
                    EnableButton(4, true);
                if (!button[5].Enabled)
                    EnableButton(5, true);
                if (!timer1.Enabled)
                    SetStatusLabel(2, "");
                SetCurrentCell();
                SelectTextBox(currentIndex, true);
                SetStatusLabel(1, "");
                return;
            }
        }

        /// <summary>
        /// 前へ戻す
        /// </summary>
        private void button7_Click(object sender, EventArgs e)
        {
            cvMode = 1;
            // In placeMode 1 entries are {x, y, value}, with -1 for an empty cell, and cvCount
            // indexes the newest applied entry. Undo swaps the cell text with the stored value and
            // steps back; with cvCount 2, entry 2 is restored and cvCount becomes 1, and going
            // below 0 disables button 7.
            if (placeMode == 1)
            {
                if (cvData.Count < 1) return;
                SelectTextBox(currentIndex, false);
                undoCount = cvCount;
                int x = cvData[undoCount][0];
                int y = cvData[undoCount][1];
                currentIndex = x + y * gridDimensionX;
                prevData = textBox[currentIndex].Text;
                textBox[currentIndex].Text = cvData[undoCount][2] == -1 ?
                    string.Empty : cvData[undoCount][2].ToString();
                currentData[x, y] = textBox[currentIndex].Text;
                SelectTextBox(currentIndex, true);
                // The entry is replaced with the text that was showing, so redo can swap it back.
                cvData.Insert(undoCount, new int[] { x, y, prevData.Equals(string.Empty) ? -1 : int.Parse(prevData) });  // cvData位置を前に戻す
                cvData.RemoveAt(undoCount + 1); // undoCount + 1を削除
                undoCount--;
                cvCount = undoCount;
                if (undoCount < 0)
                    EnableButton(7, false);
                if (!button[8].Enabled)
                    EnableButton(8, true);
            }
            else if (placeMode == 2 || placeMode == 3)
            {
                tryUndo = true;
                tryRedo = false;
                if (cvData.Count < 1) return;
                // undoCount moves to the newest applied entry, floored at 0.
                undoCount = undoCount > 0 ? undoCount - 1 : 0;
                if (cvData.Count < 1) return;
                int index, x, y;
                // Undo walks backward over consecutive entries whose fifth element equals this
                // one, ending either one past the group (undoCount++) or at entry 0. Example: with
                // undoCount 5, entries 3 and 4 sharing counter 7 and entry 2 holding 6, entries 4
                // and 3 are undone, undoCount ends at 3 and redoCount at 2.
                int refNextSol = cvData[undoCount][4];
                while (true)
                {
                    if (cvData[undoCount][4] != refNextSol)
                    {
                        undoCount++;
                        break;
                    }
                    x = cvData[undoCount][0];
                    y = cvData[undoCount][1];
                    Point p = new Point(x, y);
                    if (foreRotate || backRotate || doubleRotate)
                    {
                        p = Transformation(x, y);
                    }
                    x = p.X;
                    y = p.Y;
                    index = currentIndex = x + y * gridDimensionX;
                    // Element 3 holds the state to restore: -1 clears the colour, 0 paints
                    // lineColor, 1 paints backColor.
                    switch (cvData[undoCount][3])  // cvData位置を前に戻す
                    {
                        case -1:
                            textBox[index].BackColor = Color.Transparent;
                            isHide[x, y] = orgHide[x, y] = -1;  // つまり当該マスを隠さない
                            break;
                        case 0:
                            textBox[index].BackColor = lineColor;   // 運河の色
                            isHide[x, y] = orgHide[x, y] = 0;
                            break;
                        case 1:
                            textBox[index].BackColor = backColor;
                            isHide[x, y] = orgHide[x, y] = 1;
                            break;
                    }
                    // The entry is rewritten with the restored state in element 2 and the undone
                    // state in element 3, so each undo or redo swaps these fields: {x, y, 1, -1,
                    // c} becomes {x, y, -1, 1, c}, and a redo turns it back.
                    cvData.Insert(undoCount, new int[] { x, y, isHide[x, y], cvData[undoCount][2], refNextSol });
                    cvData.RemoveAt(undoCount + 1);
                    if (undoCount == 0) break;
                    undoCount--;
                }
                redoCount = undoCount - 1;

                // Buttons 3 to 5 stay enabled only while the board is not fully solved; button 6
                // is enabled when any cell has a colour.
                bool isAllFinished = IsAllSolved(1);
                for (int i = 3; i < 6; i++)
                {
                    if (isAllFinished)
                        button[i].Enabled = false;
                    else
                        button[i].Enabled = true;
                }
                bool clearEnabled = false;
                for (int i = 0; i < textBox.Length; i++)
                {
                    if (textBox[i].BackColor != Color.Transparent)
                    {
                        clearEnabled = true;
                        break;
                    }
                }
                button[6].Enabled = clearEnabled;

                if (undoCount == 0)
                    EnableButton(7, false);
                else
                    EnableButton(7, true);
                if (!button[8].Enabled)
                    EnableButton(8, true);
                SetCurrentCell();
                SelectTextBox(currentIndex, true);
            }
            SetStatusLabel(1, "");
        }

        /// <summary>
        /// 後へ進める
        /// </summary>
        private void button8_Click(object sender, EventArgs e)
        {
            cvMode = 1;
            if (placeMode == 1)
            {
                SelectTextBox(currentIndex, false);
                // Redo in placeMode 1 applies the entry after cvCount with the same value swap as
                // undo; cvCount > cvData.Count - 2 means the last entry was reached, for example
                // cvCount 3 with 4 entries, and redo is disabled.
                redoCount = cvCount + 1;
                int x = cvData[redoCount][0];
                int y = cvData[redoCount][1];
                currentIndex = x + y * gridDimensionX;
                prevData = textBox[currentIndex].Text;
                textBox[currentIndex].Text = cvData[redoCount][2] == -1 ?
                    string.Empty : cvData[redoCount][2].ToString();
                currentData[x, y] = textBox[currentIndex].Text;
                SelectTextBox(currentIndex, true);
                cvData.Insert(redoCount, new int[] { x, y, prevData.Equals(string.Empty) ? -1 : int.Parse(prevData) });
                cvData.RemoveAt(redoCount + 1);
                cvCount = redoCount;
                if (cvCount > cvData.Count - 2)
                    EnableButton(8, false);
            }
            else if (placeMode == 2 || placeMode == 3)
            {
                tryUndo = false;
                tryRedo = true;
                // redoCount moves forward by one, clamped to the last index; the walk then goes
                // forward through entries sharing its fifth element, applying element 3, and stops
                // one before a different group or at the last entry.
                redoCount = redoCount < cvData.Count - 1 ? redoCount + 1 : cvData.Count - 1;
                if (cvData.Count < 1) return;
                int index, x, y;
                int refNextSol = cvData[redoCount][4];
                while (true)
                {
                    if (cvData[redoCount][4] != refNextSol)
                    {
                        redoCount--;
                        break;
                    }
                    x = cvData[redoCount][0];
                    y = cvData[redoCount][1];
                    Point p = new Point(x, y);
                    if (foreRotate || backRotate || doubleRotate)
                    {
                        p = Transformation(x, y);
                    }
                    x = p.X;
                    y = p.Y;
                    index = currentIndex = x + y * gridDimensionX;
                    switch (cvData[redoCount][3])
                    {
                        case -1:
                            textBox[index].BackColor = Color.Transparent;
                            isHide[x, y] = orgHide[x, y] = -1;  // つまり当該マスを隠さない
                            break;
                        case 0:
                            textBox[index].BackColor = lineColor;   // 運河の色
                            isHide[x, y] = orgHide[x, y] = 0;
                            break;
                        case 1:
                            textBox[index].BackColor = backColor;
                            isHide[x, y] = orgHide[x, y] = 1;
                            break;
                    }
                    cvData.Insert(redoCount, new int[] { x, y, isHide[x, y], cvData[redoCount][2], refNextSol });
                    cvData.RemoveAt(redoCount + 1);
                    if (redoCount == cvData.Count - 1) break;
                    redoCount++;
                }
                // undoCount sits one past the last redone entry; when it reaches cvData.Count,
                // redo is disabled and undoCount is clamped.
                undoCount = redoCount + 1;

                bool isAllFinished = IsAllSolved(1);
                for (int i = 3; i < 6; i++)
                {
                    if (isAllFinished)
                        button[i].Enabled = false;
                    else
                        button[i].Enabled = true;
                }
                bool clearEnabled = false;
                for (int i = 0; i < textBox.Length; i++)
                {
                    if (textBox[i].BackColor != Color.Transparent)
                    {
                        clearEnabled = true;
                        break;
                    }
                }
                button[6].Enabled = clearEnabled;

                if (undoCount >= cvData.Count)
                {
                    EnableButton(8, false);
                    undoCount = cvData.Count;
                }
                else
                    EnableButton(8, true);
                SetCurrentCell();
                SelectTextBox(currentIndex, true);
            }
            if (!button[7].Enabled)
                EnableButton(7, true);  // ボタン操作取り消を有効に
            SetStatusLabel(1, "");
        }

        /// <summary>
        /// 閉じる
        /// </summary>
        private void button9_Click(object sender, EventArgs e)
        {
            QuitProcess(false);
        }

        /// <summary>
        /// その他のコマンド
        /// </summary>
        private void button10_Click(object sender, EventArgs e)
        {
            // The menu cannot open while the solver thread is alive; otherwise each click toggles
            // it, placed to the right of button 9 and below the tool strip.
            if (currentThread != null && currentThread.IsAlive) return;
            if (!contextMenuStrip1.Visible)
                contextMenuStrip1.Show(new Point(
                    Location.X + button[9].Right + 2,
                    this.Top + 6 + toolStrip1.Height + button[9].Top),
                        ToolStripDropDownDirection.BelowRight
                        );
            else
                contextMenuStrip1.Hide();
        }

        /// <summary> 入力盤面に値を入れる </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Click(object sender, EventArgs e)
        {
            // Keypad input applies only in placeMode 1 and needs a selected cell.
            if (placeMode != 1) return;
            if (currentIndex < 0)
            {
                MessageBox.Show("入力するマスをクリックして下さい", "", MessageBoxButtons.OK);     // ””内を表示して, OKボタンを表示する
                return;
            }
            // i becomes the sender's position in the button array.
            int i = 0;
            foreach (Button b in button)
            {
                if (b.Equals((Button)sender))
                    break;
                i++;
            }
            // Buttons after index 10 form the keypad: button 11 clears the cell and button 12 + k
            // appends digit k, so button 13 appends "1"; digits are appended, so several presses
            // build a multi-digit value.
            if (i > 10)    // 入力パッドのみが対象
            {
                i = i - 11;
                if (i == 0)
                    textBox[currentIndex].Text = string.Empty;
                else
                {
                    i--;
                    textBox[currentIndex].Text += i.ToString();
                }
                textBox[currentIndex].Focus();
            }
        }

        /// <summary>
        /// Checks a NextSolution1 candidate, only in placeMode 3. State-1 cells are filtered by
        /// ConfirmCanalPath and list0 is refilled in place; routeData is deduplicated by
        /// coordinates and marked 0. If anything is left, both are cleared and CanSolvePuzzle(6)
        /// decides: with canSolve set its result also replaces list0, otherwise result and
        /// routeData are emptied so the caller sees no progress. When skipNext is set, the result
        /// is returned at once.
        /// </summary>
        private List<int[]> IsPuzzleSolved(List<int[]> list0, int index)
        {
            // canSolve starts false so that only CanSolvePuzzle can set it during this check.
            canSolve = false;
            List<int[]> result = new List<int[]>();
            if (placeMode != 3)
                return result;

            List<int[]> newList = new List<int[]>();
            if (list0.Count > 0)
            {
                result = ConfirmCanalPath(list0);
                list0.Clear();
                for (int i = 0; i < result.Count; i++)
                {
                    list0.Add(result[i]);
                    isHide[result[i][0], result[i][1]] = 1;
                }
            }
            if (routeData.Count > 0)
            {
                for (int index0 = 0; index0 < routeData.Count; index0++)
                {
                    if (!IsExist(newList, routeData[index0][0], routeData[index0][1]))
                    {
                        newList.Add(routeData[index0]);
                    }
                }
            }
            routeData.Clear();
            for (int i = 0; i < newList.Count; i++)
            {
                routeData.Add(newList[i]);
                isHide[newList[i][0], newList[i][1]] = 0;
            }

            // result and routeData are cleared before CanSolvePuzzle, so only its own findings
            // come back to the caller.
            if (routeData.Count > 0 || result.Count > 0)
            {
                result.Clear();
                routeData.Clear();
                result = CanSolvePuzzle(6);
                if (skipNext)
                    return result;
                if (canSolve)
                {
                    list0.Clear();
                    for (int i = 0; i < result.Count; i++)
                        list0.Add(result[i]);
                }
                else
                {
                    result.Clear();
                    routeData.Clear();
                }
            }
            return result;
        }

        /// <summary>
        /// Keeps only candidates inside the current grid, not already kept and with no clue,
        /// marking each kept cell 1 in isHide; on a 5-wide grid (5, 0) is dropped, and a repeated
        /// (2, 3) is kept only once.
        /// </summary>
        private List<int[]> ConfirmCanalPath(List<int[]> list0)
        {
            List<int[]> confirmed = new List<int[]>();
            for (int i = 0; i < list0.Count; i++)
            {
                if (list0[i][0] < gridDimensionX &&
                    list0[i][1] < gridDimensionY &&
                    list0[i][0] >= 0 && list0[i][1] >= 0 &&
                    !IsExist(confirmed, list0[i][0], list0[i][1]) &&
                    currentData[list0[i][0], list0[i][1]].Equals(string.Empty)
                    )
                {
                    isHide[list0[i][0], list0[i][1]] = 1;
                    confirmed.Add(list0[i]);
                }
            }
            return confirmed;
        }

        /// <summary>
        /// Worker-thread body: it clears all decisions and history, then repeats SolvePuzzle until
        /// a quit, a solved board, quitSolve or the pass limit.
        /// </summary>
        private void SolveAllAtOnce()
        {
            for (int y = 0; y < gridDimensionY; y++)    // 内容が残っていると解いた結果と混ざってしまうため
            {
                for (int x = 0; x < gridDimensionX; x++)
                {
                    if (isHide[x, y] != -1) isHide[x, y] = -1;
                    if (orgHide[x, y] != -1) orgHide[x, y] = -1;
                }
            }

            cvData.Clear();
            undoCount = redoCount = cvCount = 0;
            int count = 0;
            skipSolve.Clear();
            // Rotation state is normalized through CoordinateRotation before the first pass.
            CoordinateRotation();

            // Pass limit example: maxCycle 200 gives 100 > 70, so nCycle is 70; maxCycle 120 gives
            // 60, so nCycle is 120.
            int nCycle = maxCycle / 2 > 70 ? 70 : maxCycle;  // 回転後で未解決のものがある場合無限ループになるバグのチェック
            try
            {
                do
                {
                    SolvePuzzle();
                    this.Invoke(setStatusLabelDelegate, new object[] { 1, "考え中..." });
                    // Status is refreshed after each pass, and a quit or a fully solved board ends
                    // the thread without a final report.
                    if (quitProcess || IsAllSolved(0))
                        return;
                    count++;
                    // After a pass that reports nothing, isHide and orgHide are rebuilt from the
                    // text box colours: backColor gives 1, lineColor gives 0, anything else -1.
                    // The box index uses the original width gridDimensionX0, while the coordinates
                    // go through Transformation during a rotation.
                    if (nxtSol.Count == 0 && routeData.Count == 0)
                    {
                        int index;
                        for (int y = 0; y < gridDimensionY; y++)
                        {
                            for (int x = 0; x < gridDimensionX; x++)
                            {
                                Point p = new Point(x, y);
                                if (foreRotate || backRotate || doubleRotate)
                                {
                                    p = Transformation(x, y);
                                }
                                int px = p.X;
                                int py = p.Y;
                                index = px + py * gridDimensionX0;
                                if (textBox[index].BackColor.Equals(backColor))
                                    isHide[px, py] = orgHide[px, py] = 1;
                                else if (textBox[index].BackColor.Equals(lineColor))
                                    isHide[px, py] = orgHide[px, py] = 0;
                                else
                                {
                                    isHide[px, py] = orgHide[px, py] = -1;
                                }
                            }
                        }
                    }
                } while (!quitSolve && count <= nCycle);
                // When the passes run out or quitSolve is set, isNext is raised and a final report
                // with an empty list is sent.
                isNext = true;
                this.Invoke(followSolvePuzzleDelegate, new object[] { 0, 6, 0, new List<int[]>() });
            }
            catch (Exception)
            {
            }
        }
    }
}
