using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Media;

namespace Canal
{
    public partial class Form1 : Form
    {
        #region Private Methods

        /// <summary>
        /// 抽出第一步
        /// 方向① 垂直／横向的させる法
        /// </summary>
        int[] GetIslandRect(int x1, int y1, int holdSum)
        {
            // 横方向
            routeData.Clear();

            // The result is {left, right, top, bottom}: columns left to right and rows top to bottom, both inclusive.
            // A bound that was not found stays -1. routeData is emptied on every call.
            int left, right, top, bottom;
            left = right = top = bottom = -1;

            // pred_count counts the start row plus the free rows above it, so it is at most
            // holdSum + 1. next_count counts the free rows below the start row and is at most
            // holdSum. Both counters are reset and reused for the row pass further down.
            int pred_count = 0, next_count = 0;
            // Set only when the column pass picks a top and a bottom. It decides whether the
            // method returns early or goes on to the row pass.
            bool foundVertical = false;

            // Walks up from y1 through at most holdSum rows above it. A row counts only if its
            // isHide is -1, its text is empty (the start row is exempt from this), and the row
            // just above it is neither isHide 0 nor holds text. Near a side edge the partner
            // column of the two-column band must pass matching tests. The first row that fails
            // ends the run.
            for (var y = y1; y >= y1 - holdSum; --y)
            {
                // Stops at the top edge so that no negative row index is read.
                if (y < 0) break;
                // The start row is counted before its own test runs, so pred_count is at least 1
                // even when y1 fails the test and the loop breaks at once.
                if (y == y1) pred_count++;

                // 函調査---------------------
                if (isHide[x1, y] != -1 || y != y1 && !currentData[x1, y].Equals(string.Empty) ||
                    (y > 0 && (isHide[x1, y - 1] == 0 || !currentData[x1, y - 1].Equals(string.Empty))) ||
                    ((x1 == 0 || x1 == gridDimensionX - 2) && (isHide[x1 + 1, y] != -1 || !currentData[x1 + 1, y].Equals(string.Empty))) ||
                    ((x1 == 0 || x1 == gridDimensionX - 2) && (y > 0 && (isHide[x1 + 1, y - 1] == 0 || !currentData[x1 + 1, y - 1].Equals(string.Empty)))) ||
                    (x1 == 0 && (isHide[x1 + 2, y] == 0 || !currentData[x1 + 2, y].Equals(string.Empty))) ||
                    ((x1 == 1 || x1 == gridDimensionX - 1) && (isHide[x1 - 1, y] != -1 || !currentData[x1 - 1, y].Equals(string.Empty))) ||
                    ((x1 == 1 || x1 == gridDimensionX - 1) && (y > 0 && (isHide[x1 - 1, y - 1] == 0 || !currentData[x1 - 1, y - 1].Equals(string.Empty)))) ||
                    (x1 == 1 && (isHide[x1 + 1, y] == 0 || !currentData[x1 + 1, y].Equals(string.Empty))) ||
                    (x1 == gridDimensionX - 1 && (isHide[x1 - 2, y] == 0 || !currentData[x1 - 2, y].Equals(string.Empty))) ||
                    (x1 == gridDimensionX - 2 && (isHide[x1 - 1, y] == 0 || !currentData[x1 - 1, y].Equals(string.Empty))) ||
                    (x1 == gridDimensionX - 2 && y > 1 && isHide[x1, y - 2] != 1 &&
                    (isHide[x1 - 1, y - 2] == 0 || !currentData[x1 - 1, y - 2].Equals(string.Empty)))) break;
                // ---------------------------

                if (y != y1) pred_count++;
            }

            // Runs the same walk downward from y1 + 1 through at most holdSum rows. The start row
            // is not visited here, and every counted row must have empty text.
            for (var y = y1 + 1; y <= y1 + holdSum; ++y)
            {
                // Stops at the bottom edge so that no row past gridDimensionY - 1 is read.
                if (y > gridDimensionY - 1) break;

                // 函調査---------------------
                if (isHide[x1, y] != -1 || 
                    !currentData[x1, y].Equals(string.Empty) ||
                    (y < gridDimensionY - 1 && (isHide[x1, y + 1] == 0 || !currentData[x1, y + 1].Equals(string.Empty))) ||
                    ((x1 == 0 || x1 == gridDimensionX - 2) && (isHide[x1 + 1, y] != -1 || !currentData[x1 + 1, y].Equals(string.Empty))) ||
                    ((x1 == 0 || x1 == gridDimensionX - 2) && (y < gridDimensionY - 1 && (isHide[x1 + 1, y + 1] == 0 || !currentData[x1 + 1, y + 1].Equals(string.Empty)))) ||
                    (x1 == 0 && (isHide[x1 + 2, y] == 0 || !currentData[x1 + 2, y].Equals(string.Empty))) ||
                    ((x1 == 1 || x1 == gridDimensionX - 1) && (isHide[x1 - 1, y] != -1 || !currentData[x1 - 1, y].Equals(string.Empty))) ||
                    ((x1 == 1 || x1 == gridDimensionX - 1) && (y < gridDimensionY - 1 && (isHide[x1 - 1, y + 1] == 0 || !currentData[x1 - 1, y + 1].Equals(string.Empty)))) ||
                    (x1 == 1 && (isHide[x1 + 1, y] == 0 || !currentData[x1 + 1, y].Equals(string.Empty))) ||
                    (x1 == gridDimensionX - 1 && (isHide[x1 - 2, y] == 0 || !currentData[x1 - 2, y].Equals(string.Empty))) ||
                    (x1 == gridDimensionX - 2 && (isHide[x1 - 1, y] == 0 || !currentData[x1 - 1, y].Equals(string.Empty))) ||
                    (x1 == gridDimensionX - 2 && y < gridDimensionY - 2 && isHide[x1, y + 2] != 1 &&
                    (isHide[x1 - 1, y + 2] == 0 || !currentData[x1 - 1, y + 2].Equals(string.Empty)))) break;
                // ---------------------------

                next_count++;
            }

            // next_count never exceeds holdSum, so the three alternatives together admit every
            // pair. In effect a range is taken whenever the two runs together cover holdSum rows.
            // Example: holdSum 3, pred_count 2 and next_count 1 give a total of 3, and the test
            // passes.
            if (pred_count + next_count >= holdSum && 
                ((pred_count < holdSum && next_count < holdSum) || 
                (pred_count >= holdSum && next_count <= holdSum) ||
                (pred_count <= holdSum && next_count >= holdSum)))
            {
                // 3マス檻の場合横方向で2マス限定させる処理
                if (x1 == 0 || x1 == gridDimensionX - 2)
                {
                    // Near the left or right edge the band is fixed to two columns: columns 0 and
                    // 1 for x1 of 0 or 1, and the last two for x1 of gridDimensionX - 2 or - 1.
                    // For any other column left and right stay -1.
                    left = x1;
                    right = x1 + 1;
                }
                else if (x1 == 1 || x1 == gridDimensionX - 1)
                {
                    left = x1 - 1;
                    right = x1;
                }
                // The range starts at the top of the upper run and reaches holdSum rows down. For
                // y1 5, pred_count 2, next_count 3 and holdSum 3, top is 4 and bottom is 6, which
                // stays inside the free rows because the runs together cover holdSum. Only one
                // pair takes neither branch: pred_count holdSum + 1 with next_count holdSum. In
                // that case the row pass runs, and left and right keep any band values set above.
                if (pred_count <= holdSum && pred_count <= next_count)
                {
                    top = y1 - (pred_count - 1);
                    bottom = top + holdSum - 1;
                    // Marks the column result as complete so the row pass is skipped.
                    foundVertical = true;
                }
                else if (next_count < holdSum && next_count < pred_count)
                {
                    // Otherwise the range ends at the bottom of the lower run. For y1 5,
                    // next_count 1 and holdSum 3, bottom is 6 and top is 4.
                    bottom = y1 + next_count;
                    top = bottom - (holdSum - 1);
                    foundVertical = true;
                }
            }

            // On this early return, top and bottom span exactly holdSum rows, and left and right
            // hold the two-column edge band or -1.
            if (foundVertical) return new int[] { left, right, top, bottom };

            // 縦方向
            pred_count = next_count = 0;
            // The row pass mirrors the column pass with x and y swapped. pred_count counts x1 and
            // the free columns to its left. Near the top or bottom edge the partner row of the
            // two-row band is tested as well, and the first column that fails ends the run.
            for (var x = x1; x >= x1 - holdSum; --x)
            {
                // Stops at the left edge so that no negative column index is read.
                if (x < 0) break;
                // As in the column pass, x1 is counted before its test, so pred_count is at least
                // 1.
                if (x == x1) pred_count++;

                // 函調査---------------------
                if (isHide[x, y1] != -1 ||
                    (x != x1 && !currentData[x, y1].Equals(string.Empty)) ||
                    (x > 0 && (isHide[x - 1, y1] == 0 || !currentData[x - 1, y1].Equals(string.Empty))) ||
                    ((y1 == 0 || y1 == gridDimensionY - 2) && (isHide[x, y1 + 1] != -1 || !currentData[x, y1 + 1].Equals(string.Empty))) ||
                    ((y1 == 0 || y1 == gridDimensionY - 2) && (x > 0 && (isHide[x - 1, y1 + 1] == 0 || !currentData[x - 1, y1 + 1].Equals(string.Empty)))) ||
                    (y1 == 0 && (isHide[x, y1 + 2] == 0 || !currentData[x, y1 + 2].Equals(string.Empty))) ||
                    ((y1 == 1 || y1 == gridDimensionY - 1) && (isHide[x, y1 - 1] != -1 || !currentData[x, y1 - 1].Equals(string.Empty))) ||
                    ((y1 == 1 || y1 == gridDimensionY - 1) && (x > 0 && (isHide[x - 1, y1 - 1] == 0 || !currentData[x - 1, y1 - 1].Equals(string.Empty)))) ||
                    (y1 == 1 && (isHide[x, y1 + 1] == 0 || !currentData[x, y1 + 1].Equals(string.Empty))) ||
                    (y1 == gridDimensionY - 1 && (isHide[x, y1 - 2] == 0 || !currentData[x, y1 - 2].Equals(string.Empty))) ||
                    (y1 == gridDimensionY - 2 && (isHide[x, y1 - 1] == 0 || !currentData[x, y1 - 1].Equals(string.Empty))) ||
                    (y1 == gridDimensionY - 2 && x > 1 && isHide[x - 2, y1] != 1 &&
                    (isHide[x - 2, y1 - 1] == 0 || !currentData[x - 2, y1 - 1].Equals(string.Empty)))) break;
                // ---------------------------

                if (x != x1) pred_count++;
            }

            // Counts free columns to the right of x1, at most holdSum. Every counted column must
            // have empty text.
            for (var x = x1 + 1; x <= x1 + holdSum; ++x)
            {
                // Stops at the right edge.
                if (x > gridDimensionX - 1) break;

                // 函調査---------------------
                if (isHide[x, y1] != -1 || !currentData[x, y1].Equals(string.Empty) ||
                    (x < gridDimensionX - 1 && (isHide[x + 1, y1] == 0 || !currentData[x + 1, y1].Equals(string.Empty))) ||
                    ((y1 == 0 || y1 == gridDimensionY - 2) && (isHide[x, y1 + 1] != -1 || !currentData[x, y1 + 1].Equals(string.Empty))) ||
                    ((y1 == 0 || y1 == gridDimensionY - 2) && (x < gridDimensionX - 1 && (isHide[x + 1, y1 + 1] == 0 || !currentData[x + 1, y1 + 1].Equals(string.Empty)))) ||
                    (y1 == 0 && (isHide[x, y1 + 2] == 0 || !currentData[x, y1 + 2].Equals(string.Empty))) ||
                    ((y1 == 1 || y1 == gridDimensionY - 1) && (isHide[x, y1 - 1] != -1 || !currentData[x, y1 - 1].Equals(string.Empty))) ||
                    ((y1 == 1 || y1 == gridDimensionY - 1) && (x < gridDimensionX - 1 && (isHide[x + 1, y1 - 1] == 0 || !currentData[x + 1, y1 - 1].Equals(string.Empty)))) ||
                    (y1 == 1 && (isHide[x, y1 + 1] == 0 || !currentData[x, y1 + 1].Equals(string.Empty))) ||
                    (y1 == gridDimensionY - 1 && (isHide[x, y1 - 2] == 0 || !currentData[x, y1 - 2].Equals(string.Empty))) ||
                    (y1 == gridDimensionY - 2 && (isHide[x, y1 - 1] == 0 || !currentData[x, y1 - 1].Equals(string.Empty))) ||
                    (y1 == gridDimensionY - 2 && x < gridDimensionX - 2 && isHide[x + 2, y1] != 1 &&
                    (isHide[x + 2, y1 - 1] == 0 || !currentData[x + 2, y1 - 1].Equals(string.Empty)))) break;
                // ---------------------------

                next_count++;
            }

            // Unlike the column test, the middle alternatives use strict less-than. When
            // pred_count is at least holdSum and next_count equals holdSum, no range is taken, and
            // left and right keep whatever they held before.
            if (pred_count + next_count >= holdSum && 
                ((pred_count < holdSum && next_count < holdSum) || 
                (pred_count >= holdSum && next_count < holdSum) ||
                (pred_count < holdSum && next_count >= holdSum)))
            {
                // 3マス檻の場合横方向で2マス限定させる処理
                if (y1 == 0 || y1 == gridDimensionY - 2)
                {
                    // Near the top or bottom edge the rows are fixed to a two-row band. Rows 0 and
                    // 1 are used for y1 of 0 or 1, and the last two rows for y1 of gridDimensionY
                    // - 2 or - 1. Any other row leaves top and bottom at -1.
                    top = y1;
                    bottom = y1 + 1;
                }
                else if (y1 == 1 || y1 == gridDimensionY - 1)
                {
                    top = y1 - 1;
                    bottom = y1;
                }
                // Uses the same placement rule as the column pass. For x1 4, pred_count 1,
                // next_count 3 and holdSum 3, left is 4 and right is 6.
                if (pred_count <= holdSum && pred_count <= next_count)
                {
                    left = x1 - (pred_count - 1);
                    right = left + holdSum - 1;
                }
                else if (next_count < holdSum && next_count < pred_count)
                {
                    // Anchors at the right end of the right run. For x1 4, next_count 1,
                    // pred_count 3 and holdSum 3, right is 5 and left is 3.
                    right = x1 + next_count;
                    left = right - (holdSum - 1);
                }
            }

            // Reached only when the column pass found nothing. This pass has no found flag, so a
            // caller must check each field for -1; all four can be -1 together.
            return new int[] { left, right, top, bottom };
        }

        /// <summary>
        /// 抽出第二步
        /// 方向② 2パターンの估もしくは他のルートが成立する場合の封鎖の試し
        /// </summary>
        void IslandCloseToCanal(int x1, int y1, int value)
        {
            // routePath starts as the single start point before IslandSize runs from it. turnOver
            // is zeroed before every IslandSize call in this method.
            routePath.Clear();
            routePath.Add(new Point(x1, y1));
            routeData.Clear();
            turnOver = 0;
            IslandSize(new Point(x1, y1));
            // When routePath holds exactly value points after IslandSize, the method returns with
            // routePath emptied and routeData still empty.
            if (routePath.Count == value) { routePath.Clear(); return; }

            // sum_pred counts along the edge toward lower indices, starting at the start cell.
            // sum_next counts toward higher indices.
            int sum_pred, sum_next;

            // 方向①
            if (x1 == 0)
            {
                // Left-column case. A row ends the upward count when its isHide is 1. A row with
                // empty text also ends it when it meets one of the forbidden patterns in columns 1
                // and 2 or in the row beyond.
                sum_pred = sum_next = 0;
                for (var y = y1; y >= 0; --y)
                {
                    // The start row is counted here, and again below if its text is empty and it
                    // passes the test. sum_pred can therefore exceed the number of rows scanned by
                    // one.
                    if (y == y1) sum_pred++;

                    // A row with isHide 1 ends the run before its text is looked at.
                    if (isHide[x1, y] == 1) break;
                    // Rows that hold text are passed over: they neither count nor end the run. In
                    // the test below, int.Parse only reads text already checked as non-empty, and
                    // it throws unless that text is an integer.
                    if (currentData[x1, y].Equals(string.Empty))
                    {
                        // 禁止
                        if (!currentData[x1 + 1, y].Equals(string.Empty) ||
                            isHide[x1 + 1, y] == 0 || (isHide[x1 + 2, y] == 1 && y > 0 && isHide[x1 + 2, y - 1] == 1 && isHide[x1 + 1, y - 1] != 0) ||
                            (y > 0 && (!currentData[x1, y - 1].Equals(string.Empty) ||
                            (isHide[x1, y - 1] == 1 && IsIsolated(0, x1, y - 1) && isHide[x1 + 1, y - 1] == 0 && y > 1 && isHide[x1, y - 2] == 0) ||
                            (!currentData[x1 + 1, y - 1].Equals(string.Empty) && int.Parse(currentData[x1 + 1, y - 1]) > 2) ||
                            (y == 1 && ((!currentData[x1 + 1, y - 1].Equals(string.Empty) || isHide[x1 + 1, y - 1] == 0))))))
                        {
                            // Any forbidden pattern stops the upward count at this row.
                            break;
                        }
                        sum_pred++;
                    }
                }

                // Counts downward from the row below the start with the tests mirrored. Each look
                // one or two rows further down is guarded against the bottom edge.
                for (var y = y1 + 1; y < gridDimensionY; ++y)
                {
                    if (isHide[x1, y] == 1) break;
                    if (currentData[x1, y].Equals(string.Empty))
                    {
                        // 禁止
                        if (!currentData[x1 + 1, y].Equals(string.Empty) ||
                            isHide[x1 + 1, y] == 0 || (isHide[x1 + 2, y] == 1 && y < gridDimensionY - 1 && isHide[x1 + 2, y + 1] == 1 && isHide[x1 + 1, y + 1] != 0) ||
                            (y < gridDimensionY - 1 && (!currentData[x1, y + 1].Equals(string.Empty) ||
                            (isHide[x1, y + 1] == 1 && IsIsolated(0, x1, y + 1) && isHide[x1 + 1, y + 1] == 0 && y < gridDimensionY - 2 && isHide[x1, y + 2] == 0) ||
                            (!currentData[x1 + 1, y + 1].Equals(string.Empty) && int.Parse(currentData[x1 + 1, y + 1]) > 2) ||
                            (y == gridDimensionY - 2 && ((!currentData[x1 + 1, y + 1].Equals(string.Empty) || isHide[x1 + 1, y + 1] == 0))))))
                        {
                            break;
                        }
                        sum_next++;
                    }
                }

                // The second clause holds for every pair, so the block runs whenever the two runs
                // together reach value.
                if (sum_pred + sum_next >= value && 
                    (sum_pred <= sum_next || sum_pred > sum_next))
                {
                    // routeData is built from a fresh IslandSize run. Each island cell not yet in
                    // routeData is added as {x, y, 1499}, and every entry holds x, y and a tag in
                    // that order.
                    routePath.Clear();
                    routePath.Add(new Point(x1, y1));
                    turnOver = 0;
                    IslandSize(new Point(x1, y1));
                    for (var i = 0; i < routePath.Count; ++i)
                    {
                        if (!IsExist(routeData, routePath[i].X, routePath[i].Y))
                            routeData.Add(new int[] { routePath[i].X, routePath[i].Y, 1499 });
                    }

                    // 島及び前方・後方もしくは下方のマスのいずれか
                    if (sum_pred <= sum_next)
                    {
                        // reachedValue tells the method whether to try the other direction. count
                        // numbers the added edge cells and carries on into that second walk, so
                        // the tags keep rising from 1500.
                        bool reachedValue = false;
                        int count = 0;
                        // Walks up from the start row through sum_pred rows. Cells already in
                        // routeData are skipped, cells whose orgHide is 0 are not added, and the
                        // stop test counts island cells too. Example: value 4, two island cells
                        // added and sum_pred 3. The start row is skipped as present, then rows y1
                        // - 1 and y1 - 2 are added as 1500 and 1501, which brings the count to 4
                        // and ends the walk.
                        for (var y = y1; y > y1 - sum_pred; --y)
                        {
                            if (y < 0) break;
                            if (!IsExist(routeData, x1, y))
                            {
                                if (orgHide[x1, y] != 0)
                                {
                                    routeData.Add(new int[] { x1, y, 1500 + count });
                                    count++;
                                }

                                // The stop test sits inside the not-present branch, so it also
                                // runs after a cell with orgHide 0 that was not added.
                                if (routeData.Count >= value)
                                {
                                    reachedValue = true;
                                    break;
                                }
                            }
                        }

                        // Only when the upper cells fall short of value does the walk go on
                        // downward from y1 + 1 for sum_next rows.
                        if (!reachedValue)
                        {
                            // 前方横から答えが見つからなかった場合変更
                            for (var y = y1 + 1; y < y1 + 1 + sum_next; ++y)
                            {
                                // Stops at the bottom edge even when sum_next would reach further.
                                if (y > gridDimensionY - 1) break;
                                if (!IsExist(routeData, x1, y))
                                {
                                    if (orgHide[x1, y] != 0)
                                    {
                                        routeData.Add(new int[] { x1, y, 1500 + count });
                                        count++;
                                    }

                                    if (routeData.Count >= value) break;
                                }
                            }
                        }
                    }

                    else
                    {
                        // When the upper run is longer, the lower run is tried first with tags
                        // from 1505, then the upper run.
                        bool reachedValue = false;
                        int count = 0;
                        for (var y = y1 + 1; y < y1 + 1 + sum_next; ++y)
                        {
                            if (y > gridDimensionY - 1) break;
                            if (!IsExist(routeData, x1, y))
                            {
                                if (orgHide[x1, y] != 0)
                                {
                                    routeData.Add(new int[] { x1, y, 1505 + count });
                                    count++;
                                }

                                if (routeData.Count >= value)
                                {
                                    reachedValue = true;
                                    break;
                                }
                            }
                        }

                        // Falls back to the upper run, continuing count and the 1505-based tags.
                        if (!reachedValue)
                        {
                            // 前方横から答えが見つからなかった場合変更
                            for (var y = y1; y > y1 - sum_pred; --y)
                            {
                                if (y < 0) break;
                                if (!IsExist(routeData, x1, y))
                                {
                                    if (orgHide[x1, y] != 0)
                                    {
                                        routeData.Add(new int[] { x1, y, 1505 + count });
                                        count++;
                                    }

                                    if (routeData.Count >= value) break;
                                }
                            }
                        }
                    }
                }
            }

            // 方向②
            else if (x1 == gridDimensionX - 1)
            {
                // Right-column case, the mirror of the left-column case, reading columns x1 - 1
                // and x1 - 2. Here the start row is counted once and skipped by continue, so
                // sum_pred is the start row plus the rows counted above it.
                sum_pred = sum_next = 0;
                for (var y = y1; y >= 0; --y)
                {
                    if (y == y1) { sum_pred++; continue; }
                    // A row with isHide 1 ends the upward count.
                    if (isHide[x1, y] == 1) break;

                    // Rows with text are passed over without counting. int.Parse below throws
                    // unless the checked text is an integer.
                    if (currentData[x1, y].Equals(string.Empty))
                    {
                        // 禁止
                        if (!currentData[x1 - 1, y].Equals(string.Empty) ||
                            isHide[x1 - 1, y] == 0 || (isHide[x1 - 2, y] == 1 && y > 0 && isHide[x1 - 2, y - 1] == 1 && isHide[x1 - 1, y - 1] != 0) ||
                            (y > 0 && (!currentData[x1, y - 1].Equals(string.Empty) ||
                            (isHide[x1, y - 1] == 1 && IsIsolated(0, x1, y - 1) && isHide[x1 - 1, y - 1] == 0 && y > 1 && isHide[x1, y - 2] == 0) ||
                            (!currentData[x1 - 1, y - 1].Equals(string.Empty) && int.Parse(currentData[x1 - 1, y - 1]) > 2) ||
                            (y == 1 && ((!currentData[x1 - 1, y - 1].Equals(string.Empty) || isHide[x1 - 1, y - 1] == 0))))))
                        {
                            break;
                        }
                        sum_pred++;
                    }
                }

                // Counts downward under the same rules as the left-column case, mirrored to the
                // right edge.
                for (var y = y1 + 1; y < gridDimensionY; ++y)
                {
                    if (isHide[x1, y] == 1) break;
                    if (currentData[x1, y].Equals(string.Empty))
                    {
                        // 禁止
                        if (!currentData[x1 - 1, y].Equals(string.Empty) ||
                            isHide[x1 - 1, y] == 0 || (isHide[x1 - 2, y] == 1 && y < gridDimensionY - 1 && isHide[x1 - 2, y + 1] == 1 && isHide[x1 - 1, y + 1] != 0) ||
                            (y < gridDimensionY - 1 && (!currentData[x1, y + 1].Equals(string.Empty) ||
                            (isHide[x1, y + 1] == 1 && IsIsolated(0, x1, y + 1) && isHide[x1 - 1, y + 1] == 0 && y < gridDimensionY - 2 && isHide[x1, y + 2] == 0) ||
                            (!currentData[x1 - 1, y + 1].Equals(string.Empty) && int.Parse(currentData[x1 - 1, y + 1]) > 2) ||
                            (y == gridDimensionY - 2 && ((!currentData[x1 - 1, y + 1].Equals(string.Empty) || isHide[x1 - 1, y + 1] == 0))))))
                        {
                            break;
                        }
                        sum_next++;
                    }
                }

                // Takes the range whenever the two counts reach value. The inner test holds for
                // every pair.
                if (sum_pred + sum_next >= value)
                {
                    if (sum_pred <= sum_next || sum_pred > sum_next)
                    {
                        // Island cells get tag 1509. Edge cells get 1510 plus count when the upper
                        // run goes first, or 1515 plus count when the lower run goes first.
                        routePath.Clear();
                        routePath.Add(new Point(x1, y1));
                        turnOver = 0;
                        IslandSize(new Point(x1, y1));
                        for (var i = 0; i < routePath.Count; ++i)
                        {
                            if (!IsExist(routeData, routePath[i].X, routePath[i].Y))
                                routeData.Add(new int[] { routePath[i].X, routePath[i].Y, 1509 });
                        }

                        if (sum_pred <= sum_next)
                        {
                            bool reachedValue = false;
                            int count = 0;
                            // Adds upper cells with orgHide not 0 until routeData, island cells
                            // included, reaches value.
                            for (var y = y1; y > y1 - sum_pred; --y)
                            {
                                if (y < 0) break;
                                if (!IsExist(routeData, x1, y))
                                {
                                    if (orgHide[x1, y] != 0)
                                    {
                                        routeData.Add(new int[] { x1, y, 1510 + count });
                                        count++;
                                    }

                                    if (routeData.Count >= value)
                                    {
                                        reachedValue = true;
                                        break;
                                    }
                                }
                            }

                            // Falls back to the rows below the start, continuing the numbering.
                            if (!reachedValue)
                            {
                                // 前方より後方から答えが見つからなかった場合変更
                                for (var y = y1 + 1; y < y1 + 1 + sum_next; ++y)
                                {
                                    if (y > gridDimensionY - 1) break;
                                    if (!IsExist(routeData, x1, y))
                                    {
                                        if (orgHide[x1, y] != 0)
                                        {
                                            routeData.Add(new int[] { x1, y, 1510 + count });
                                            count++;
                                        }

                                        if (routeData.Count >= value) break;
                                    }
                                }
                            }
                        }

                        else
                        {
                            bool reachedValue = false;
                            int count = 0;
                            // Lower run first because it is the shorter one here.
                            for (var y = y1 + 1; y < y1 + 1 + sum_next; ++y)
                            {
                                if (y > gridDimensionY - 1) break;
                                if (!IsExist(routeData, x1, y))
                                {
                                    if (orgHide[x1, y] != 0)
                                    {
                                        routeData.Add(new int[] { x1, y, 1515 + count });
                                        count++;
                                    }

                                    if (routeData.Count >= value)
                                    {
                                        reachedValue = true;
                                        break;
                                    }
                                }
                            }

                            // Falls back to the rows above, keeping the 1515-based numbering.
                            if (!reachedValue)
                            {
                                // 前方より後方から答えが見つからなかった場合変更
                                for (var y = y1; y > y1 - sum_pred; --y)
                                {
                                    if (y < 0) break;
                                    if (!IsExist(routeData, x1, y))
                                    {
                                        if (orgHide[x1, y] != 0)
                                        {
                                            routeData.Add(new int[] { x1, y, 1515 + count });
                                            count++;
                                        }

                                        if (routeData.Count >= value) break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // 方向③
            if (y1 == 0)
            {
                // Top-row case. It runs after either column case, so routeData keeps what that
                // case added, and value is measured against the combined list. A corner cell
                // therefore goes through one column case and one row case. It scans left and right
                // along row 0 and checks rows 1 and 2 below.
                sum_pred = sum_next = 0;
                for (var x = x1; x >= 0; --x)
                {
                    // As in the left-column case, the start column is counted here and may be
                    // counted again below.
                    if (x == x1) sum_pred++;

                    if (isHide[x, y1] == 1) break;
                    // Columns holding text are skipped without ending the run. int.Parse below
                    // throws unless the checked text is an integer.
                    if (currentData[x, y1].Equals(string.Empty))
                    {
                        // 禁止
                        if (!currentData[x, y1 + 1].Equals(string.Empty) ||
                            isHide[x, y1 + 1] == 0 || (isHide[x, y1 + 2] == 1 && x > 0 && isHide[x - 1, y1 + 2] == 1 && isHide[x - 1, y1 + 1] != 0) ||
                            (x > 0 && (!currentData[x - 1, y1].Equals(string.Empty) ||
                            (isHide[x - 1, y1] == 1 && IsIsolated(0, x - 1, y1) && isHide[x - 1, y1 + 1] == 0 && x > 1 && isHide[x - 2, y1] == 0) ||
                            (!currentData[x - 1, y1 + 1].Equals(string.Empty) && int.Parse(currentData[x - 1, y1 + 1]) > 2) ||
                            (x == 1 && ((!currentData[x - 1, y1 + 1].Equals(string.Empty) || isHide[x - 1, y1 + 1] == 0))))))
                        {
                            break;
                        }
                        sum_pred++;
                    }
                }

                // Counts rightward along row 0, stopping at a column with isHide 1 or a forbidden
                // pattern.
                for (var x = x1 + 1; x < gridDimensionX; ++x)
                {
                    if (isHide[x, y1] == 1) break;
                    if (currentData[x, y1].Equals(string.Empty))
                    {
                        // 禁止
                        if (!currentData[x, y1 + 1].Equals(string.Empty) ||
                            isHide[x, y1 + 1] == 0 || (isHide[x, y1 + 2] == 1 && x < gridDimensionX - 1 && isHide[x + 1, y1 + 2] == 1 && isHide[x + 1, y1 + 1] != 0) ||
                            (x < gridDimensionX - 1 && (!currentData[x + 1, y1].Equals(string.Empty) ||
                            (isHide[x + 1, y1] == 1 && IsIsolated(0, x + 1, y1) && isHide[x + 1, y1 + 1] == 0 && x < gridDimensionX - 2 && isHide[x + 2, y1] == 0) ||
                            (!currentData[x + 1, y1 + 1].Equals(string.Empty) && int.Parse(currentData[x + 1, y1 + 1]) > 2) ||
                            (x == gridDimensionX - 2 && ((!currentData[x + 1, y1 + 1].Equals(string.Empty) || isHide[x + 1, y1 + 1] == 0))))))
                        {
                            break;
                        }
                        sum_next++;
                    }
                }

                // Uses the same total-only test. Island cells are tagged 1519, left-first edge
                // cells 1520 plus count, and right-first edge cells 1525 plus count.
                if (sum_pred + sum_next >= value && 
                    (sum_pred <= sum_next || sum_pred > sum_next))
                {
                    // routePath is rebuilt from the start cell, because any column case above may
                    // have replaced it.
                    routePath.Clear();
                    routePath.Add(new Point(x1, y1));
                    turnOver = 0;
                    IslandSize(new Point(x1, y1));
                    for (var i = 0; i < routePath.Count; ++i)
                    {
                        if (!IsExist(routeData, routePath[i].X, routePath[i].Y))
                            routeData.Add(new int[] { routePath[i].X, routePath[i].Y, 1519 });
                    }

                    if (sum_pred <= sum_next)
                    {
                        bool reachedValue = false;
                        int count = 0;
                        // Walks left from x1 through sum_pred columns, adding cells with orgHide
                        // not 0 until routeData reaches value.
                        for (var x = x1; x > x1 - sum_pred; --x)
                        {
                            if (x < 0) break;
                            if (!IsExist(routeData, x, y1))
                            {
                                if (orgHide[x, y1] != 0)
                                {
                                    routeData.Add(new int[] { x, y1, 1520 + count });
                                    count++;
                                }

                                if (routeData.Count >= value)
                                {
                                    reachedValue = true;
                                    break;
                                }
                            }
                        }

                        // Falls back to the columns right of x1 when the left side falls short.
                        if (!reachedValue)
                        {
                            // 前方横から答えが見つからなかった場合変更
                            for (var x = x1 + 1; x < x1 + 1 + sum_next; ++x)
                            {
                                if (x > gridDimensionX - 1) break;
                                if (!IsExist(routeData, x, y1))
                                {
                                    if (orgHide[x, y1] != 0)
                                    {
                                        routeData.Add(new int[] { x, y1, 1520 + count });
                                        count++;
                                    }

                                    if (routeData.Count >= value) break;
                                }
                            }
                        }
                    }

                    else
                    {
                        bool reachedValue = false;
                        int count = 0;
                        // Right side first because the left run is longer.
                        for (var x = x1 + 1; x < x1 + 1 + sum_next; ++x)
                        {
                            if (x > gridDimensionX - 1) break;
                            if (!IsExist(routeData, x, y1))
                            {
                                if (orgHide[x, y1] != 0)
                                {
                                    routeData.Add(new int[] { x, y1, 1525 + count });
                                    count++;
                                }

                                if (routeData.Count >= value)
                                {
                                    reachedValue = true;
                                    break;
                                }
                            }
                        }

                        // Falls back to the columns from x1 leftward.
                        if (!reachedValue)
                        {
                            // 前方横から答えが見つからなかった場合変更
                            for (var x = x1; x > x1 - sum_pred; --x)
                            {
                                if (x < 0) break;
                                if (!IsExist(routeData, x, y1))
                                {
                                    if (orgHide[x, y1] != 0)
                                    {
                                        routeData.Add(new int[] { x, y1, 1525 + count });
                                        count++;
                                    }

                                    if (routeData.Count >= value) break;
                                }
                            }
                        }
                    }
                }
            }

            // 方向④
            else if (y1 == gridDimensionY - 1)
            {
                // Bottom-row case, mirroring the top-row case, with rows gridDimensionY - 2 and -
                // 3 in place of rows 1 and 2. It runs after either column case without clearing
                // routeData.
                sum_pred = sum_next = 0;
                for (var x = x1; x >= 0; --x)
                {
                    // The start column is counted here and may be counted again below if its text
                    // is empty and it passes.
                    if (x == x1) sum_pred++;

                    if (isHide[x, y1] == 1) break;
                    if (currentData[x, y1].Equals(string.Empty))
                    {
                        // 禁止
                        if (!currentData[x, y1 - 1].Equals(string.Empty) ||
                            isHide[x, y1 - 1] == 0 || (isHide[x, y1 - 2] == 1 && x > 0 && isHide[x - 1, y1 - 2] == 1 && isHide[x - 1, y1 - 1] != 0) ||
                            (x > 0 && (!currentData[x - 1, y1].Equals(string.Empty) ||
                            (isHide[x - 1, y1] == 1 && IsIsolated(0, x - 1, y1) && isHide[x - 1, y1 - 1] == 0 && x > 1 && isHide[x - 2, y1] == 0) ||
                            (!currentData[x - 1, y1 - 1].Equals(string.Empty) && int.Parse(currentData[x - 1, y1 - 1]) > 2) ||
                            (x == 1 && ((!currentData[x - 1, y1 - 1].Equals(string.Empty) || isHide[x - 1, y1 - 1] == 0))))))
                        {
                            break;
                        }
                        sum_pred++;
                    }
                }

                // Counts rightward along the bottom row under the mirrored tests.
                for (var x = x1 + 1; x < gridDimensionX; ++x)
                {
                    if (isHide[x, y1] == 1) break;
                    if (currentData[x, y1].Equals(string.Empty))
                    {
                        // 禁止
                        if (!currentData[x, y1 - 1].Equals(string.Empty) ||
                            isHide[x, y1 - 1] == 0 || (isHide[x, y1 - 2] == 1 && x < gridDimensionX - 1 && isHide[x + 1, y1 - 2] == 1 && isHide[x + 1, y1 - 1] != 0) ||
                            (x < gridDimensionX - 1 && (!currentData[x + 1, y1].Equals(string.Empty) ||
                            (isHide[x + 1, y1] == 1 && IsIsolated(0, x + 1, y1) && isHide[x + 1, y1 - 1] == 0 && x < gridDimensionX - 2 && isHide[x + 2, y1] == 0) ||
                            (!currentData[x + 1, y1 - 1].Equals(string.Empty) && int.Parse(currentData[x + 1, y1 - 1]) > 2) ||
                            (x == gridDimensionX - 2 && ((!currentData[x + 1, y1 - 1].Equals(string.Empty) || isHide[x + 1, y1 - 1] == 0))))))
                        {
                            break;
                        }
                        sum_next++;
                    }
                }

                // Takes the range whenever the counts reach value. The inner test holds for every
                // pair.
                if (sum_pred + sum_next >= value)
                {
                    if (sum_pred <= sum_next || sum_pred > sum_next)
                    {
                        // Island cells are tagged 1529, then edge cells 1530 plus count (left
                        // first) or 1535 plus count (right first).
                        routePath.Clear();
                        routePath.Add(new Point(x1, y1));
                        turnOver = 0;
                        IslandSize(new Point(x1, y1));
                        for (var i = 0; i < routePath.Count; ++i)
                        {
                            if (!IsExist(routeData, routePath[i].X, routePath[i].Y))
                                routeData.Add(new int[] { routePath[i].X, routePath[i].Y, 1529 });
                        }

                        if (sum_pred <= sum_next)
                        {
                            bool reachedValue = false;
                            int count = 0;
                            // Walks left through sum_pred columns and stops once routeData reaches
                            // value.
                            for (var x = x1; x > x1 - sum_pred; --x)
                            {
                                if (x < 0) break;
                                if (!IsExist(routeData, x, y1))
                                {
                                    if (orgHide[x, y1] != 0)
                                    {
                                        routeData.Add(new int[] { x, y1, 1530 + count });
                                        count++;
                                    }

                                    if (routeData.Count >= value)
                                    {
                                        reachedValue = true;
                                        break;
                                    }
                                }
                            }

                            // Falls back to the columns right of x1.
                            if (!reachedValue)
                            {
                                // 前方横から答えが見つからなかった場合変更
                                for (var x = x1 + 1; x < x1 + 1 + sum_next; ++x)
                                {
                                    if (x > gridDimensionX - 1) break;
                                    if (!IsExist(routeData, x, y1))
                                    {
                                        if (orgHide[x, y1] != 0)
                                        {
                                            routeData.Add(new int[] { x, y1, 1530 + count });
                                            count++;
                                        }

                                        if (routeData.Count >= value) break;
                                    }
                                }
                            }
                        }

                        else
                        {
                            bool reachedValue = false;
                            int count = 0;
                            // Right run first because it is the shorter one.
                            for (var x = x1 + 1; x < x1 + 1 + sum_next; ++x)
                            {
                                if (x > gridDimensionX - 1) break;
                                if (!IsExist(routeData, x, y1))
                                {
                                    if (orgHide[x, y1] != 0)
                                    {
                                        routeData.Add(new int[] { x, y1, 1535 + count });
                                        count++;
                                    }

                                    if (routeData.Count >= value)
                                    {
                                        reachedValue = true;
                                        break;
                                    }
                                }
                            }

                            // Falls back to the columns from x1 leftward, continuing the
                            // 1535-based tags.
                            if (!reachedValue)
                            {
                                // 前方横から答えが見つからなかった場合変更
                                for (var x = x1; x > x1 - sum_pred; --x)
                                {
                                    if (x < 0) break;
                                    if (!IsExist(routeData, x, y1))
                                    {
                                        if (orgHide[x, y1] != 0)
                                        {
                                            routeData.Add(new int[] { x, y1, 1535 + count });
                                            count++;
                                        }

                                        if (routeData.Count >= value) break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>最低でも1~indexマスの一通りの解を出す</summary>
        List<int[]> CanSolvePuzzle1(int flags)
        {
            // canSolve is reset here and set only when IsAllSolved(0) succeeds in some round.
            canSolve = false;

            // confirmedData is replaced only in a round that returns new cells, so the list
            // returned is the one from the last round that had any, or empty if none did.
            List<int[]> confirmedData = new List<int[]>();
            List<int[]> newData;

            // The caller's routeData entries are set aside by reference and appended back at the
            // end, after any entries this method keeps.
            List<int[]> savedRouteData = new List<int[]>();
            for (var h = 0; h < routeData.Count; ++h) savedRouteData.Add(routeData[h]);
            routeData.Clear();

            // keepResult is set when the loop ends by quit, skip or a logged solve. In that case
            // this round's routeData and newData are not cleared on exit.
            bool keepResult = false;
            // roundCount caps the loop at hideSize + 1 rounds.
            int roundCount = 0;
            do
            {
                // Each round tries NextSolution first. The fallbacks below run only when it yields
                // no routeData and no newData entries.
                newData = NextSolution();

                // A quit or skip raised during NextSolution ends the loop at once and keeps
                // whatever it produced.
                if (quitProcess || skipNext)
                {
                    keepResult = true;
                    break;
                }

                if (routeData.Count == 0 && newData.Count == 0)
                {
                    // Array.Copy treats both 2-D arrays as one flat row-major run, so this needs
                    // isHide to have no more than maxDim * maxDim elements. hideSnapshot is the board every
                    // failed try and every skip is restored to.
                    int[,] hideSnapshot = new int[maxDim, maxDim];
                    Array.Copy(isHide, hideSnapshot, isHide.Length);

                    // Tries each k from 0 to 20 that skipSolve does not list. For each k,
                    // NextSolution1 is called repeatedly with currentIndex starting at -1. The
                    // inner loop ends on a result, on skipNext, or once currentIndex reaches
                    // gridDimensionX * gridDimensionY - 1, so it relies on NextSolution1 moving
                    // currentIndex forward.
                    for (var k = 0; k < 21; ++k)
                    {
                        if (skipNext)
                        {
                            Array.Copy(hideSnapshot, isHide, hideSnapshot.Length);
                            break;
                        }
                        if (skipSolve.IndexOf(k) != -1) continue;
                        // currentIndex is reset for each k so that every k search starts from the
                        // same position.
                        currentIndex = -1;
                        do
                        {
                            // K（0-20）番けるとどうなるか、リサイクル
                            newData = NextSolution1(k);

                            // On a skip, any partial result is dropped and the board is restored
                            // before the loop is left.
                            if (skipNext)
                            {
                                newData.Clear();
                                routeData.Clear();
                                Array.Copy(hideSnapshot, isHide, hideSnapshot.Length);
                                break;
                            }
                            // A result leaves isHide as NextSolution1 changed it. Only an empty
                            // try is rolled back to the snapshot.
                            if (routeData.Count > 0 || newData.Count > 0) break;
                            Array.Copy(hideSnapshot, isHide, hideSnapshot.Length);

                        } while (currentIndex < gridDimensionX * gridDimensionY - 1);

                        if (skipNext) break;
                        // The first k that yields anything ends the search, and later k values are
                        // not tried.
                        if (routeData.Count > 0 || newData.Count > 0) break;
                    }

                    // A skip raised during the k search ends the whole round loop and keeps the
                    // results.
                    if (skipNext)
                    {
                        keepResult = true;
                        break;
                    }

                    // 2. 解がないかつ他の方法も全て解がとけないヒトは、追加回答check
                    // 抽出を通じていく--------------------------------
                    if (routeData.Count == 0 && newData.Count == 0)
                        newData = AdditionalSolution();

                    // 空白のマスの周りに全部が黒マス檻のものを回答
                    if (flags > 1)
                    {
                        // The fallbacks form a ladder by flags. AdditionalSolution runs for any
                        // flags, AdditionalSolution1 from flags 2, AdditionalSolution2 from 3,
                        // AdditionalSolution3 from 4, AdditionalSolution4 from 5 and
                        // AdditionalSolution5 from 6. Each runs only while nothing has been found.
                        if (routeData.Count == 0 && newData.Count == 0)
                            newData = AdditionalSolution1();
                        if (routeData.Count == 0 && newData.Count == 0 && flags > 2)
                        {
                            newData = AdditionalSolution2();

                            if (flags > 3 && routeData.Count == 0 && newData.Count == 0)
                            {
                                newData = AdditionalSolution3();

                                if (flags > 4)
                                {
                                    if (routeData.Count == 0 && newData.Count == 0)
                                        newData = AdditionalSolution4();

                                    if (routeData.Count == 0 && newData.Count == 0 && flags >= 6)
                                    {
                                        // isHide is copied aside and put back after
                                        // AdditionalSolution5. Any board changes it makes are
                                        // undone, while its returned list and routeData are kept.
                                        int[,] orgHidden = new int[maxDim, maxDim];
                                        Array.Copy(isHide, orgHidden, isHide.Length);

                                        newData = AdditionalSolution5();

                                        Array.Copy(orgHidden, isHide, orgHidden.Length);
                                    }
                                }
                            }
                        }
                    }
                }

                // キャンバスに通る道を回答
                if (newData.Count > 0)
                    confirmedData = ConfirmCanalPath(newData);

                // データの解決
                if (routeData.Count > 0)
                {
                    // Every routeData cell is set to isHide 0 on the live board. This happens
                    // before IsAllSolved, so the check sees these cells.
                    for (var i = 0; i < routeData.Count; ++i)
                        isHide[routeData[i][0], routeData[i][1]] = 0;
                }

                // すべてが解決されたかはcheckをする
                if (IsAllSolved(0))
                {
                    // 最終的にすべてを消すとどちらもとけるか判定
                    canSolve = true;
                    // In placeMode 3 the solved round is logged into cvData. confirmedData cells
                    // get 1 in the third field, routeData cells get 0, and each entry is numbered
                    // by cvCount in the order added. This must run before routeData is cleared
                    // further down.
                    if (placeMode == 3)
                    {
                        int j, k;
                        for (var p = 0; p < confirmedData.Count; ++p)
                        {
                            // When any rotation flag is set, the logged point is mapped through
                            // Transformation. Otherwise raw grid coordinates are logged.
                            j = confirmedData[p][0];
                            k = confirmedData[p][1];
                            Point point = new Point(j, k);
                            if (foreRotate || backRotate || doubleRotate) point = Transformation(j, k);
                            cvData.Add(new int[] { point.X, point.Y, 1, -1, cvCount });
                            cvCount++;
                        }

                        for (var p = 0; p < routeData.Count; ++p)
                        {
                            j = routeData[p][0];
                            k = routeData[p][1];
                            Point point = new Point(j, k);
                            if (foreRotate || backRotate || doubleRotate) point = Transformation(j, k);
                            cvData.Add(new int[] { point.X, point.Y, 0, -1, cvCount });
                            cvCount++;
                        }

                        // Leaving here with keepResult keeps this round's routeData, and the saved
                        // entries are appended after it.
                        keepResult = true;
                        break;
                    }
                }

                // Ends when a round produced nothing, even after the fallbacks. A solved board
                // outside placeMode 3 does not stop the loop here if the round found cells; the
                // next round still runs.
                if (routeData.Count == 0 && newData.Count == 0) break;

                // Except when flags is 5, orgHide is brought up to date with isHide after each
                // productive round. orgHide is the grid IslandCloseToCanal reads when choosing
                // edge cells.
                if (flags != 5) Array.Copy(isHide, orgHide, isHide.Length);
                // Both lists are emptied so that the next round's emptiness tests start fresh.
                routeData.Clear();
                newData.Clear();

                roundCount++;
            } while (roundCount <= hideSize && !skipNext);

            // Normal exits drop the last round's lists before the saved entries are restored.
            if (!keepResult)
            {
                newData.Clear();
                routeData.Clear();
            }

            // データを回復
            for (var h = 0; h < savedRouteData.Count; ++h) routeData.Add(savedRouteData[h]);

            // canSolve, not the list, tells whether the board was solved. The list can be empty
            // while canSolve is true, for example when a round found only routeData cells.
            return confirmedData;
        }

        #endregion Private Methods
    }
}
