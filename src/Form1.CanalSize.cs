/*
 * Picks cells of a grid starting from a given position until hideSize cells are collected,
 * skipping any cell whose isHide entry is 1. It first walks the outer ring of the gridDimensionX
 * by gridDimensionY grid, in a fixed direction chosen by where the start lies. It then fills
 * alternate inner rows or columns. Each picked cell is recorded as {x, y, code}, where the code is
 * a per-case base (3000, 3100, 3200, 3300 or 3400) plus the count so far. If the walks still fall
 * short, a second stage marks the picked cells on a scratch grid and tries to extend from them
 * into single neighbouring cells whose currentData text is empty. The method reads isHide,
 * currentData, hideSize, maxDim and the grid dimensions, writes none of them, and only builds and
 * returns a new list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace Canal
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// The branch is chosen in this order: top row, bottom row, left column, right column, and
        /// otherwise interior. Corner starts such as (0,0) or (0, gridDimensionY-1) therefore take
        /// a row branch. Within each branch the walks are tried one after another, and each later
        /// walk runs only while the count is still below hideSize, so the list records cells in
        /// walk order.
        /// </summary>
        private List<int[]> CanalSize(int col, int row)
        {
            // Each entry is {x, y, code}; x is the column and y the row, in the same order as
            // isHide[x, y] and currentData[x, y].
            List<int[]> canalCells = new List<int[]>();
            // Running count of picked cells. Every branch resets it to 0, and the neighbour stage
            // keeps counting from wherever the branch stopped.
            int sizeCanal;
            // Top-row start: rest of the top row to the right, down the right column, leftwards
            // along the bottom, up the left column, then along the top row back toward the start.
            if (row == 0)
            {
                // Codes in this branch are 3000 plus the count before each add.
                sizeCanal = 0;
                // Example with a 6 by 5 grid, start (2,0), nothing hidden and hideSize 6: this
                // loop adds (3,0), (4,0), (5,0) with codes 3000 to 3002, and the right-column loop
                // adds (5,1), (5,2), (5,3) with codes 3003 to 3005 and stops.
                for (int i = col + 1; i < gridDimensionX; i++)
                {
                    // A hidden cell is passed over without being counted, so the walk goes further
                    // round the ring to make up the number.
                    if (isHide[i, row] != 1)
                    {
                        canalCells.Add(new int[3] { i, row, 3000 + sizeCanal });
                        sizeCanal++;
                    }

                    // The check comes after the add and runs even when nothing was added, so a
                    // hideSize of zero or less stops the walk after at most one cell.
                    if (sizeCanal >= hideSize)
                    {
                        break;
                    }
                }
                // right
                if (sizeCanal < hideSize)
                {
                    // Starts at row 1 because the top-right corner was either taken by the top-row
                    // walk or is the start cell itself.
                    for (int i = 1; i < gridDimensionY; i++)
                    {
                        if (isHide[gridDimensionX - 1, i] != 1)
                        {
                            canalCells.Add(new int[3] { gridDimensionX - 1, i, 3000 + sizeCanal });
                            sizeCanal++;
                        }

                        if (sizeCanal >= hideSize)
                        {
                            break;
                        }
                    }
                }
                // botom
                if (sizeCanal < hideSize)
                {
                    // Starts at gridDimensionX-2 because the bottom-right corner came from the
                    // right-column walk, and runs through column 0, so the bottom-left corner is
                    // taken here.
                    for (int i = gridDimensionX - 2; i >= 0; i--)
                    {
                        if (isHide[i, gridDimensionY - 1] != 1)
                        {
                            canalCells.Add(new int[3] { i, gridDimensionY - 1, 3000 + sizeCanal });
                            sizeCanal++;
                        }

                        if (sizeCanal >= hideSize)
                        {
                            break;
                        }
                    }
                }
                // left
                if (sizeCanal < hideSize)
                {
                    // For a top-left start, the left-column walk ends at row 2, so (0,1) is not
                    // taken in this case and the start (0,0) is not repeated.
                    if (col == 0)
                    {
                        for (int i = gridDimensionY - 2; i >= 2; i--)
                        {
                            if (isHide[0, i] != 1)
                            {
                                canalCells.Add(new int[3] { 0, i, 3000 + sizeCanal });
                                sizeCanal++;
                            }

                            if (sizeCanal >= hideSize)
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Runs up to row 0 and takes the top-left corner, since the start lies
                        // further right on the top row.
                        for (int i = gridDimensionY - 2; i >= 0; i--)
                    {
                        if (isHide[0, i] != 1)
                        {
                            canalCells.Add(new int[3] { 0, i, 3000 + sizeCanal });
                            sizeCanal++;
                        }

                        if (sizeCanal >= hideSize)
                        {
                            break;
                        }
                    }

                        if (sizeCanal < hideSize)
                        {
                            // Closes the ring along the top row from column 1 up to, but not
                            // including, the start column.
                            for (int i = 1; i < col; i++)
                            {
                                // When the start is the top-right corner, column gridDimensionX-2,
                                // the cell just left of the start, is passed over.
                                if (col == gridDimensionX - 1 && i == col - 1)
                                {
                                    continue;
                                }
                                if (isHide[i, 0] != 1)
                                {
                                    canalCells.Add(new int[3] { i, 0, 3000 + sizeCanal });
                                    sizeCanal++;
                                }
                                if (sizeCanal >= hideSize)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }

                // inner

                if (sizeCanal < hideSize)
                {
                    // Inner fill uses only even rows from 2 to gridDimensionY-3 and columns 1 to
                    // gridDimensionX-3, so each filled row has an unfilled row between it and the
                    // next. For example, gridDimensionY 7 gives rows 2 and 4.
                    for (int i = 2; i < gridDimensionY - 2; i++)
                    {
                        if (i % 2 == 0)
                        {
                            for (int j = 1; j < gridDimensionX - 2; j++)
                            {
                                if (isHide[j, i] != 1)
                                {
                                    canalCells.Add(new int[3] { j, i, 3000 + sizeCanal });
                                    sizeCanal++;
                                }
                                if (sizeCanal >= hideSize)
                                {
                                    break;
                                }
                            }

                            // The inner break only leaves the column loop; this second check ends
                            // the row loop as well.
                            if (sizeCanal >= hideSize)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            else if (row == gridDimensionY - 1)
            {
                // Bottom-row start: right along the bottom, up the right column, leftwards along
                // the top, down the left column, then right along the bottom toward the start.
                // Codes in this branch are 3100 plus the count.
                sizeCanal = 0;
                // right
                for (int i = col + 1; i < gridDimensionX; i++)
                {
                    if (isHide[i, row] != 1)
                    {
                        canalCells.Add(new int[3] { i, row, 3100 + sizeCanal });
                        sizeCanal++;
                    }

                    if (sizeCanal >= hideSize)
                    {
                        break;
                    }
                }
                // top
                if (sizeCanal < hideSize)
                {
                    // Runs from gridDimensionY-2 to 0 and so takes the top-right corner; the
                    // bottom-right corner came from the first loop.
                    for (int i = gridDimensionY - 2; i >= 0; i--)
                    {
                        if (isHide[gridDimensionX - 1, i] != 1)
                        {
                            canalCells.Add(new int[3] { gridDimensionX - 1, i, 3100 + sizeCanal });
                            sizeCanal++;
                        }

                        if (sizeCanal >= hideSize)
                        {
                            break;
                        }
                    }
                }
                // Top row right to left, from gridDimensionX-2 through the top-left corner.
                if (sizeCanal < hideSize)
                {
                    for (int i = gridDimensionX - 2; i >= 0; i--)
                    {
                        if (isHide[i, 0] != 1)
                        {
                            canalCells.Add(new int[3] { i, 0, 3100 + sizeCanal });
                            sizeCanal++;
                        }

                        if (sizeCanal >= hideSize)
                        {
                            break;
                        }
                    }
                }
                // left
                if (sizeCanal < hideSize)
                {
                    // For a bottom-left start, the left column is walked only from row 1 to
                    // gridDimensionY-3, so (0, gridDimensionY-2) is not taken and the start is not
                    // repeated.
                    if (col == 0)
                    {
                        for (int i = 1; i < gridDimensionY - 2; i++)
                        {
                            if (isHide[0, i] != 1)
                            {
                                canalCells.Add(new int[3] { 0, i, 3100 + sizeCanal });
                                sizeCanal++;
                            }

                            if (sizeCanal >= hideSize)
                            {
                                break;
                            }
                        } 
                    }
                    else
                    {
                        // Runs down to gridDimensionY-1 and takes the bottom-left corner; (0,0)
                        // was taken by the top-row walk.
                        for (int i = 1; i < gridDimensionY; i++)
                    {
                        if (isHide[0, i] != 1)
                        {
                            canalCells.Add(new int[3] { 0, i, 3100 + sizeCanal });
                            sizeCanal++;
                        }

                        if (sizeCanal >= hideSize)
                        {
                            break;
                        }
                    }
                        if (sizeCanal < hideSize)
                        {
                            // Bottom row from column 1 up to the column before the start. When the
                            // start is the bottom-right corner, gridDimensionX-2 is passed over.
                            for (int i = 1; i < col; i++)
                            {
                                if (col == gridDimensionX - 1 && i == col - 1)
                                {
                                    continue;
                                }
                                if (isHide[i, gridDimensionY - 1] != 1)
                                {
                                    canalCells.Add(new int[3] { i, gridDimensionY - 1, 3100 + sizeCanal });
                                    sizeCanal++;
                                }
                                if (sizeCanal >= hideSize)
                                {
                                    break;
                                }
                            }
                        }
                    }

                }

                if (sizeCanal < hideSize)
                {
                    // Same even-row inner fill as the top-row case, tagged from 3100.
                    for (int i = 2; i < gridDimensionY - 2; i++)
                    {
                        if (i % 2 == 0)
                        {
                            for (int j = 1; j < gridDimensionX - 2; j++)
                            {
                                if (isHide[j, i] != 1)
                                {
                                    canalCells.Add(new int[3] { j, i, 3100 + sizeCanal });
                                    sizeCanal++;
                                }
                                if (sizeCanal >= hideSize)
                                {
                                    break;
                                }
                            }

                            if (sizeCanal >= hideSize)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            else if (col == 0)
            {
                // Left-column start away from the corners: down the left column, right along the
                // bottom, up the right column, left along the top, then down the left column to
                // just above the start. Codes in this branch are 3200 plus the count.
                sizeCanal = 0;
                // bottom
                for (int i = row + 1; i < gridDimensionY; i++)
                {
                    if (isHide[col, i] != 1)
                    {
                        canalCells.Add(new int[3] { col, i, 3200 + sizeCanal });
                        sizeCanal++;
                    }

                    if (sizeCanal >= hideSize)
                    {
                        break;
                    }
                }
                // right
                if (sizeCanal < hideSize)
                {
                    // Starts at column 1 because (0, gridDimensionY-1) was the last cell of the
                    // downward walk.
                    for (int i = 1; i < gridDimensionX; i++)
                    {
                        if (isHide[i, gridDimensionY - 1] != 1)
                        {
                            canalCells.Add(new int[3] { i, gridDimensionY - 1, 3200 + sizeCanal });
                            sizeCanal++;
                        }

                        if (sizeCanal >= hideSize)
                        {
                            break;
                        }
                    }
                }
                // top
                if (sizeCanal < hideSize)
                {
                    // Starts at gridDimensionY-2 because the bottom-right corner ended the
                    // bottom-row walk; runs through row 0, so the top-right corner is taken here.
                    for (int i = gridDimensionY - 2; i >= 0; i--)
                    {
                        if (isHide[gridDimensionX - 1, i] != 1)
                        {
                            canalCells.Add(new int[3] { gridDimensionX - 1, i, 3200 + sizeCanal });
                            sizeCanal++;
                        }

                        if (sizeCanal >= hideSize)
                        {
                            break;
                        }
                    }
                }
                // left
                if (sizeCanal < hideSize)
                {
                    // From gridDimensionX-2 through (0,0).
                    for (int i = gridDimensionX - 2; i >= 0; i--)
                    {
                        if (isHide[i, 0] != 1)
                        {
                            canalCells.Add(new int[3] { i, 0, 3200 + sizeCanal });
                            sizeCanal++;
                        }

                        if (sizeCanal >= hideSize)
                        {
                            break;
                        }
                    }

                    if (sizeCanal < hideSize)
                    {
                        // Rows 1 to row-1 of the left column; (0,0) was already taken and the
                        // start row is left out.
                        for (int i = 1; i < row; i++)
                        {
                            if (isHide[0, i] != 1)
                            {
                                canalCells.Add(new int[3] { 0, i, 3200 + sizeCanal });
                                sizeCanal++;
                            }

                            if (sizeCanal >= hideSize)
                            {
                                break;
                            }
                        }
                    }
                }

                // inner
                if (sizeCanal < hideSize)
                {
                    // Inner fill by columns counted from the right: column i is used when
                    // gridDimensionX-1-i is even, and each used column is filled from row 1 to
                    // gridDimensionY-3. For example, gridDimensionX 7 gives columns 4 and then 2.
                    for (int i = gridDimensionX - 3; i >= 2; i--)
                    {
                        if ((gridDimensionX - 1 - i) % 2 == 0)
                        {
                            for (int j = 1; j < gridDimensionY - 2; j++)
                            {
                                if (isHide[i, j] != 1)
                                {
                                    canalCells.Add(new int[3] { i, j, 3200 + sizeCanal });
                                    sizeCanal++;
                                }
                                if (sizeCanal >= hideSize)
                                {
                                    break;
                                }
                            }

                            if (sizeCanal >= hideSize)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            else if (col == gridDimensionX - 1)
            {
                // Right-column start away from the corners: down the right column, left along the
                // bottom, up the left column, right along the top, then down the right column to
                // just above the start. Codes in this branch are 3300 plus the count.
                sizeCanal = 0;

                for (int i = row + 1; i < gridDimensionY; i++)
                {
                    if (isHide[col, i] != 1)
                    {
                        canalCells.Add(new int[3] { col, i, 3300 + sizeCanal});
                        sizeCanal++;
                    }

                    if (sizeCanal >= hideSize)
                    {
                        break;
                    }
                }
                if (sizeCanal < hideSize)
                {
                    // Bottom row from gridDimensionX-2 leftwards; the bottom-right corner came
                    // from the first loop.
                    for (int i = gridDimensionX - 2; i >= 0; i--)
                    {
                        if (isHide[i, gridDimensionY - 1] != 1)
                        {
                            canalCells.Add(new int[3] { i, gridDimensionY - 1, 3300 + sizeCanal });
                            sizeCanal++;
                        }

                        if (sizeCanal >= hideSize)
                        {
                            break;
                        }
                    }
                }
                if (sizeCanal < hideSize)
                {
                    // Left column from gridDimensionY-2 up through (0,0).
                    for (int i = gridDimensionY - 2; i >= 0; i--)
                    {
                        if (isHide[0, i] != 1)
                        {
                            canalCells.Add(new int[3] { 0, i, 3300 + sizeCanal });
                            sizeCanal++;
                        }

                        if (sizeCanal >= hideSize)
                        {
                            break;
                        }
                    }
                }
                if (sizeCanal < hideSize)
                {
                    // Runs to gridDimensionX-1 and takes the top-right corner, so the closing walk
                    // below starts at row 1.
                    for (int i = 1; i < gridDimensionX; i++)
                    {
                        if (isHide[i, 0] != 1)
                        {
                            canalCells.Add(new int[3] { i, 0, 3300 + sizeCanal });
                            sizeCanal++;
                        }

                        if (sizeCanal >= hideSize)
                        {
                            break;
                        }
                    }

                    if (sizeCanal < hideSize)
                    {
                        // Right column from row 1 to row-1; the start row is not repeated.
                        for (int i = 1; i < row; i++)
                        {
                            if (isHide[gridDimensionX - 1, i] != 1)
                            {
                                canalCells.Add(new int[3] { gridDimensionX - 1, i, 3300 + sizeCanal });
                                sizeCanal++;
                            }

                            if (sizeCanal >= hideSize)
                            {
                                break;
                            }
                        }
                    }
                }

                
                if (sizeCanal < hideSize)
                {
                    // Inner fill uses even columns 2 to gridDimensionX-3, with rows 1 to
                    // gridDimensionY-3. Here the break sits inside the add, which has the same
                    // effect because the count only changes there.
                    for (int i = 2; i < gridDimensionX - 2; i++)
                    {
                        if (i % 2 == 0)
                        {
                            for (int j = 1; j < gridDimensionY - 2; j++)
                            {
                                if (isHide[i, j] != 1)
                                {
                                    canalCells.Add(new int[3] { i, j, 3300 + sizeCanal });
                                    sizeCanal++;
                                    if (sizeCanal >= hideSize)
                                    {
                                        break;
                                    }
                                }

                            }

                            if (sizeCanal >= hideSize)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                // Interior start: the whole ring is walked from (0,0), right along the top, down
                // the right column, left along the bottom, then up the left column. Codes in this
                // branch are 3400 plus the count.
                sizeCanal = 0;

                for (int i = 0; i < gridDimensionX; i++)
                {
                    if (isHide[i, 0] != 1)
                    {
                        canalCells.Add(new int[3] { i, 0, 3400 + sizeCanal});
                        sizeCanal++;
                    }

                    if (sizeCanal >= hideSize)
                    {
                        break;
                    }
                }
                if (sizeCanal < hideSize)
                {
                    for (int i = 1; i < gridDimensionY; i++)
                    {
                        if (isHide[gridDimensionX - 1, i] != 1)
                        {
                            canalCells.Add(new int[3] { gridDimensionX - 1, i, 3400 + sizeCanal});
                            sizeCanal++;
                        }
                        if (sizeCanal >= hideSize)
                        {
                            break;
                        }
                    }
                }
                if (sizeCanal < hideSize)
                {
                    for (int i = gridDimensionX - 2; i >= 0; i--)
                    {
                        if (isHide[i, gridDimensionY - 1] != 1)
                        {
                            canalCells.Add(new int[3] {i, gridDimensionY-1, 3400 + sizeCanal});
                            sizeCanal++;
                        }
                        if (sizeCanal >= hideSize)
                        {
                            break;
                        }
                    }
                }
                if (sizeCanal < hideSize)
                {
                    // Stops at row 1 since (0,0) opened the walk.
                    for (int i = gridDimensionY - 2; i > 0; i--)
                    {
                        if (isHide[0, i] != 1)
                        {
                            canalCells.Add(new int[3] {0, i, 3400 + sizeCanal});
                            sizeCanal++;
                        }

                        if (sizeCanal >= hideSize)
                        {
                            break;
                        }
                    }
                }
                
                if (sizeCanal < hideSize)
                {
                    // Fills even columns from 2 to gridDimensionX-3. In each column, rows above
                    // the start row are taken from the top down, then rows below it from the
                    // bottom up, so the start row itself is never filled. For example, with a 7 by
                    // 7 grid and row 3, columns 2 and 4 each take rows 1, 2, 5, 4 in that order.
                    for (int i = 2; i < gridDimensionX-2; i++)
                    {
                        if (i % 2 == 0)
                        {
                            for (int j = 1; j < row; j++)
                            {
                                if (isHide[i, j] != 1)
                                {
                                    canalCells.Add(new int[3] {i, j, 3400 + sizeCanal});
                                    sizeCanal++;
                                }
                                if (sizeCanal >= hideSize)
                                {
                                    break;
                                }
                            }


                            if (sizeCanal < hideSize)
                            {
                                // From gridDimensionY-2 down to row+1, run only if the upper part
                                // did not reach the limit.
                                for (int j = gridDimensionY - 2; j > row; j--)
                                {
                                    if (isHide[i, j] != 1)
                                    {
                                        canalCells.Add(new int[3] { i, j, 3400 + sizeCanal });
                                        sizeCanal++;
                                    }
                                    if (sizeCanal >= hideSize)
                                    {
                                        break;
                                    }
                                }
                            }

                            // Leaves the column loop once either half of the column has filled the
                            // quota.
                            if (sizeCanal >= hideSize)
                            {
                                break;
                            }
                        }
                    }
                }
            }

            // Neighbour stage, reached with whatever count the chosen branch ended on.
            if (sizeCanal < hideSize)
            {
                // Scratch grid marks: -1 for a cell whose currentData text is empty, 0 for any
                // other cell, and 1 for a picked cell. It is sized maxDim in both directions, but
                // only the gridDimensionX by gridDimensionY part is filled.
                int[,] isPointAvailable = new int[maxDim, maxDim];
                for (int i = 0; i < gridDimensionY; i++)
                {
                    for (int j = 0; j < gridDimensionX; j++)
                    {
                        if (currentData[j, i].Equals(string.Empty))
                        {
                            isPointAvailable[j, i] = -1;
                        }
                        else
                        {
                            isPointAvailable[j, i] = 0;
                        }
                    }
                }

                // Distinct coordinates of the picked cells. Point compares by X and Y, so a
                // coordinate that appears more than once in canalCells is listed once.
                List<Point> hidable = new List<Point>();
                for (int i = 0; i < canalCells.Count; i++)
                {
                    if (hidable.IndexOf(new Point(canalCells[i][0], canalCells[i][1])) == -1)
                    {
                        hidable.Add(new Point(canalCells[i][0], canalCells[i][1]));
                        // Picked cells override the -1 or 0 text mark, so they are never chosen as
                        // extensions and they block extensions beside them.
                        isPointAvailable[canalCells[i][0], canalCells[i][1]] = 1;
                    }
                }

                // Only cells from the ring and inner walks are expanded. Extensions go into
                // canalCells, not hidable, so this loop bound stays fixed.
                for (int i = 0; i < hidable.Count; i++)
                {
                    // The parameters are reused to hold the current cell, since the start position
                    // is not needed past this point.
                    col = hidable[i].X;
                    row = hidable[i].Y;
                    // Right neighbour: col < gridDimensionX-2 keeps col+2 inside the grid, and the
                    // neighbour must have empty text.
                    if (col < gridDimensionX - 2 && isPointAvailable[col + 1, row] == -1)
                    {
                        // The neighbour, the cell beyond it, and the cells above and below both
                        // must not already be picked, and the neighbour must not be hidden. row is
                        // range-checked before row-1 and row+1 are read, so edge rows never index
                        // outside the array. Example: from (2,3), (3,3) is taken when its text is
                        // empty and (4,3), (3,2), (4,2), (3,4) and (4,4) are unpicked.
                        if (isPointAvailable[col + 2, row] != 1 && row > 0 && row < gridDimensionY - 1 &&
                            isPointAvailable[col + 1, row - 1] != 1 && isPointAvailable[col + 2, row - 1] != 1 &&
                            isPointAvailable[col + 1, row + 1] != 1 && isPointAvailable[col + 2, row + 1] != 1 && isHide[col + 1, row] != 1)
                        {
                            // The count rises before the add, so a right-hand extension made when
                            // the count reaches 5 is tagged 35005.
                            sizeCanal++;
                            // Marked as picked so that later checks treat it as taken and keep
                            // other extensions from sitting next to it.
                            isPointAvailable[col + 1, row] = 1;
                            canalCells.Add(new int[3] { col + 1, row, 35000 + sizeCanal });
                        }
                        // The limit is checked only inside this branch. Its break leaves the loop
                        // over hidable, so the remaining directions of this cell are not tried.
                        if (sizeCanal >= hideSize)
                        {
                            break;
                        }
                    }
                    // Left neighbour: col > 1 keeps col-2 at 0 or more; the checks mirror the
                    // right side.
                    if (col > 1 && isPointAvailable[col - 1, row] == -1)
                    {
                        if (isPointAvailable[col - 2, row] != 1 && row > 0 && row < gridDimensionY - 1 &&
                            isPointAvailable[col - 1, row - 1] != 1 && isPointAvailable[col - 2, row - 1] != 1 &&
                            isPointAvailable[col - 1, row + 1] != 1 && isPointAvailable[col - 2, row + 1] != 1 && isHide[col - 1, row] != 1)
                        {
                            sizeCanal++;
                            isPointAvailable[col - 1, row] = 1;
                            // Left, down and up extensions use the fixed tags 36000, 37000 and
                            // 38000, with no count added.
                            canalCells.Add(new int[3] { col - 1, row, 36000 });
                        }
                        if (sizeCanal >= hideSize)
                        {
                            break;
                        }
                    }
                    // Lower neighbour: row < gridDimensionY-2 keeps row+2 in range, and col is
                    // checked before col-1 and col+1 are read.
                    if (row < gridDimensionY - 2 && isPointAvailable[col, row + 1] == -1)
                    {
                        if ((isPointAvailable[col, row + 2] != 1 && col > 0 && col < gridDimensionX - 1 &&
                             isPointAvailable[col - 1, row + 1] != 1 && isPointAvailable[col - 1, row + 2] != 1 &&
                             isPointAvailable[col + 1, row + 1] != 1 && isPointAvailable[col + 1, row + 2] != 1 && isHide[col, row + 1] != 1))
                        {
                            sizeCanal++;
                            isPointAvailable[col, row + 1] = 1;
                            canalCells.Add(new int[3] { col, row + 1, 37000 });
                        }
                        if (sizeCanal >= hideSize)
                        {
                            break;
                        }
                    }
                    // Upper neighbour: row > 1 keeps row-2 at 0 or more, with the same column
                    // guard as the lower case.
                    if (row > 1 && isPointAvailable[col, row - 1] == -1)
                    {
                        if ((isPointAvailable[col, row - 2] != 1 && col > 0 && col < gridDimensionX - 1 &&
                             isPointAvailable[col - 1, row - 1] != 1 && isPointAvailable[col - 1, row - 2] != 1 &&
                             isPointAvailable[col + 1, row - 1] != 1 && isPointAvailable[col + 1, row - 2] != 1 && isHide[col, row - 1] != 1))
                        {
                            sizeCanal++;
                            isPointAvailable[col, row - 1] = 1;
                            canalCells.Add(new int[3] { col, row - 1, 38000 });
                        }
                        if (sizeCanal >= hideSize)
                        {
                            break;
                        }
                    }
                }

                isPointAvailable.Initialize();

            }
            // The list holds fewer than hideSize entries when neither the walks nor the neighbour
            // stage find enough eligible cells.
            return canalCells;
        }
    }
}
