/*
 * Applies a solver result to the board and decides how solving ends. FollowSolvePuzzle paints
 * routeData cells as line and list cells as hidden, and adds a cvData record for each newly
 * coloured cell. In placement mode 3 it then reconciles isHide, orgHide and the textBox colours
 * according to mode and flags, at times hiding cells around "1" cells or falling back to
 * CorrectSolution, which redraws the board from orgHide00. IsAllSolved is the check used
 * throughout: it walks regions from numbered and hidden cells and puts routePath back afterwards.
 * While any rotation flag is set, grid coordinates pass through Transformation before a textBox is
 * touched; the flow clears the flags with ResetCoordinate and restores the grid sizes.
 * SetButtonStatus chooses the enabled buttons from flags, undoCount and the board colours.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Canal {
    public partial class Form1 : Form {

        /// <summary>
        /// 線分、交差配置末尾セルを検知して該当するセルを不正マスに変換する
        /// </summary>
        private void FollowSolvePuzzle( int mode, int flags, int id, List<int[]> list ) {
            // x and y are reused as the display coordinates of whichever cell is being handled.
            // They come from Transformation while a rotation flag is set, and are the grid
            // coordinates unchanged otherwise. mode, flags and id are local copies that the blocks
            // below rewrite to steer later blocks. The shared state they change is isHide,
            // orgHide, cvData, cvCount, undoCount, currentData and the rotation flags.
            int x, y;
            // found is reused by several separate searches and is reset before each one.
            bool found;

            //途中経過として記録
            for( int i = 0; i < routeData.Count; i++ ) {
                // Each routeData entry is a cell the solver put on the line, and it is painted
                // lineColor. routeData holds grid coordinates, so the textBox position and the
                // cvData record use the transformed point while orgHide is indexed by the grid
                // coordinates.
                x = routeData[i][0]; y = routeData[i][1];
                Point pt1 = new Point( x, y );
                // Transformation maps grid coordinates to display coordinates only while one of
                // the three rotation flags is set; the same test recurs wherever a cell is drawn.
                if( foreRotate || backRotate || doubleRotate ) {
                    pt1 = Transformation( x, y );
                }
                x = pt1.X; y = pt1.Y;
                // textBox is one flat row-major array over the unrotated width, so position = x +
                // y * gridDimensionX0. For example, width 5 and cell (2,3) give position 17.
                textBox[x + y * gridDimensionX0].BackColor = lineColor;
                // Only placement modes other than 1, 2 and 4 record changes here. A coordinate
                // that already has any record in cvData gets no new one, so only a cell's first
                // change is recorded in this pass.
                if( placeMode != 1 && placeMode != 2 && placeMode != 4 ) {
                    found = false;
                    for( int j = 0; j < cvData.Count; j++ ) {
                        if( cvData[j][0] == x && cvData[j][1] == y ) {
                            found = true; break;
                        }
                    }
                    if( !found ) {
                        orgHide[routeData[i][0], routeData[i][1]] = 0;
                        // A record is {x, y, state, -1, sequence}. State 0 means line and 1 means
                        // hidden, and the sequence is cvCount before it is incremented. undoCount
                        // is kept equal to the record count after every add.
                        cvData.Add( new int[] { x, y, 0, -1, cvCount } );
                        cvCount++; undoCount = cvData.Count;
                    }
                }
            }
            for( int i = 0; i < list.Count; i++ ) {
                // list holds the cells the solver hid. They are painted backColor and recorded
                // with state 1, by the same rules as the line cells above.
                x = list[i][0]; y = list[i][1];
                Point pt1 = new Point( x, y );
                if( foreRotate || backRotate || doubleRotate ) {
                    pt1 = Transformation( x, y );
                }
                x = pt1.X; y = pt1.Y;
                textBox[x + y * gridDimensionX0].BackColor = backColor;
                if( placeMode != 1 && placeMode != 2 && placeMode != 4 ) {
                    found = false;
                    for( int j = 0; j < cvData.Count; j++ ) {
                        if( cvData[j][0] == x && cvData[j][1] == y ) {
                            found = true; break;
                        }
                    }
                    if( !found ) {
                        // orgHide is written at the grid coordinates, while the record stores the
                        // transformed coordinates.
                        orgHide[list[i][0], list[i][1]] = 1;
                        cvData.Add( new int[] { x, y, 1, -1, cvCount } );
                        cvCount++; undoCount = cvData.Count;
                    }
                }
            }

            // A cell present in both list and routeData is tested as a line cell. Its isHide is
            // set to 0 and the region from it is walked with GetRoutePath. It stays 0 when the
            // walk meets no number, or meets a number at least as large as the region (a 3-cell
            // region holding "5" qualifies). Otherwise it goes back to 1 and the search moves on.
            found = false;
            for( int i = 0; i < list.Count; i++ ) {
                for( int j = 0; j < routeData.Count; j++ ) {
                    if( list[i][0] == routeData[j][0] && list[i][1] == routeData[j][1] ) {
                        isHide[list[i][0], list[i][1]] = 0;
                        int numberCount = 0;
                        // routePath and turnOver are shared with GetRoutePath, so they are reset
                        // before each walk and the path starts with the cell itself.
                        routePath.Clear(); routePath.Add( new Point( list[i][0], list[i][1] ) );
                        turnOver = 0;
                        GetRoutePath( new Point( list[i][0], list[i][1] ), false );
                        for( int k = 0; k < routePath.Count; k++ ) {
                            if( !currentData[routePath[k].X, routePath[k].Y].Equals( string.Empty ) ) {
                                numberCount++;
                                // int.Parse expects every non-empty currentData entry to be a
                                // decimal number; any other text throws.
                                if( routePath.Count <= int.Parse( currentData[routePath[k].X, routePath[k].Y] ) ) {
                                    found = true; break;
                                }
                            }
                        }
                        if( numberCount == 0 ) {
                            found = true;
                        }
                        if( !found ) {
                            isHide[list[i][0], list[i][1]] = 1;
                        }
                    }
                    // These two checks stop the routeData loop and then the list loop as soon as a
                    // cell has been kept at 0.
                    if( found ) {
                        break;
                    }
                }
                if( found ) {
                    break;
                }
            }

            // Only placement mode 3 reconciles the whole board below. Other modes go straight on
            // to the thread and button handling.
            if( placeMode == 3 ) {
                SetStatusLabel( 1, "" );
                // mode 2 repaints every cell from isHide. A value of 1 gets backColor and state 1,
                // and 0 or -1 gets lineColor and state 0. A cell that already has the right colour
                // gets no record.
                if( mode == 2 ) {
                    for( int i = 0; i < gridDimensionY; i++ ) {
                        for( int j = 0; j < gridDimensionX; j++ ) {
                            Point pt1 = new Point( j, i );
                            if( foreRotate || backRotate || doubleRotate ) {
                                pt1 = Transformation( j, i );
                            }
                            x = pt1.X; y = pt1.Y;
                            int position = x + y * gridDimensionX0;
                            // isHide is read at grid coordinates (j, i), while the colour and the
                            // record use the transformed point.
                            if( isHide[j, i] == 1 ) {
                                //○と◇
                                if( !textBox[position].BackColor.Equals( backColor ) ) {
                                    textBox[position].BackColor = backColor;
                                    orgHide[j, i] = 1;
                                    cvData.Add( new int[] { x, y, 1, -1, cvCount } );
                                    cvCount++;
                                }
                            } else if( isHide[j, i] == 0 || isHide[j, i] == -1 ) {
                                //線
                                if( !textBox[position].BackColor.Equals( lineColor ) ) {
                                    textBox[position].BackColor = lineColor;
                                    orgHide[j, i] = 0;
                                    cvData.Add( new int[] { x, y, 0, -1, cvCount } );
                                    cvCount++;
                                }
                            }
                            // undoCount is refreshed for every cell, even when that cell added
                            // nothing.
                            undoCount = cvData.Count;
                        }
                    }
                    //重複する記録を削除する
                    List<int> removeIndices = new List<int>();
                    // For every pair of records with the same coordinate, the earlier index is
                    // queued, so only the latest record for each cell survives. With records
                    // 0:(1,1), 1:(2,2), 2:(1,1), index 0 is removed and indices 1 and 2 are kept.
                    // An index queued several times is still removed once, because removal only
                    // asks whether it is present.
                    for( int k = 0; k < cvData.Count; k++ ) {
                        for( int m = 0; m < k; m++ ) {
                            if( cvData[k][0] == cvData[m][0] && cvData[k][1] == cvData[m][1] ) {
                                removeIndices.Add( m );
                            }
                        }
                    }
                    // Removal walks from the end so that indices still waiting in removeIndices
                    // stay valid. cvCount drops by one for each removed record, so it stays level
                    // with the record count.
                    for( int k = cvData.Count - 1; k >= 0; k-- ) {
                        if( removeIndices.IndexOf( k ) != -1 ) {
                            cvData.RemoveAt( k ); cvCount--;
                        }
                    }
                    // The record count may have dropped, so undoCount is aligned again.
                    undoCount = cvData.Count;
                }
                // With flags 3 and mode 0, the board is rebuilt from orgHide0 after
                // CoordinateRotation. In any case the mode 2 block further down runs when mode is
                // 2 at that point, whether mode arrived as 2 or was switched inside.
                if( flags == 3 ) {
                    int position;
                    List<int> removeIndices;
                    if( mode == 0 ) {
                        // prevCount lets the code tell afterwards whether the rebuild added any
                        // record.
                        int prevCount = cvData.Count;
                        removeIndices = new List<int>();
                        CoordinateRotation();
                        for( int i = 0; i < gridDimensionY; i++ ) {
                            for( int j = 0; j < gridDimensionX; j++ ) {
                                Point pt1 = new Point( j, i );
                                if( foreRotate || backRotate || doubleRotate ) {
                                    pt1 = Transformation( j, i );
                                }
                                x = pt1.X; y = pt1.Y;
                                position = x + y * gridDimensionX0;
                                // orgHide0 is read at the transformed coordinates, while orgHide
                                // and isHide are written at grid coordinates.
                                if( orgHide0[x, y] == 1 ) {
                                    //○と◇
                                    if( !textBox[position].BackColor.Equals( backColor ) ) {
                                        textBox[position].BackColor = backColor;
                                        cvData.Add( new int[] { x, y, 1, -1, cvCount } );
                                        cvCount++;
                                    }
                                    // Both arrays get the state whether or not the colour changed,
                                    // so a cell that was already drawn correctly is still
                                    // synchronised.
                                    orgHide[j, i] = isHide[j, i] = 1;
                                } else if( orgHide0[x, y] == 0 ) {
                                    //線
                                    if( !textBox[position].BackColor.Equals( lineColor ) ) {
                                        textBox[position].BackColor = lineColor;
                                        cvData.Add( new int[] { x, y, 0, -1, cvCount } );
                                        cvCount++;
                                    }
                                    orgHide[j, i] = isHide[j, i] = 0;
                                }
                                undoCount = cvData.Count;
                            }
                        }
                        // When the rebuild added records, mode becomes 2 so that the full repaint
                        // below also runs, and duplicate records are pruned as in the earlier mode
                        // 2 branch.
                        if( prevCount != undoCount ) {
                            mode = 2;
                            //重複する記録を削除する
                            removeIndices.Clear();
                            for( int k = 0; k < cvData.Count; k++ ) {
                                for( int m = 0; m < k; m++ ) {
                                    if( cvData[k][0] == cvData[m][0] && cvData[k][1] == cvData[m][1] ) {
                                        removeIndices.Add( m );
                                    }
                                }
                            }
                            for( int k = cvData.Count - 1; k >= 0; k-- ) {
                                if( removeIndices.IndexOf( k ) != -1 ) {
                                    cvData.RemoveAt( k ); cvCount--;
                                }
                            }
                        } else {
                            //重複する記録を削除する
                            removeIndices = new List<int>();
                            // With no new records, duplicates are queued as before. In addition,
                            // every record for a cell whose background is still Transparent is
                            // queued, so cells without colour lose their records.
                            for( int k = 0; k < cvData.Count; k++ ) {
                                for( int m = 0; m < k; m++ ) {
                                    if( cvData[k][0] == cvData[m][0] && cvData[k][1] == cvData[m][1] ) {
                                        removeIndices.Add( m );
                                    }
                                }
                            }
                            for( int i = 0; i < gridDimensionY; i++ ) {
                                for( int j = 0; j < gridDimensionX; j++ ) {
                                    Point pt1 = new Point( j, i );
                                    if( foreRotate || backRotate || doubleRotate ) {
                                        pt1 = Transformation( j, i );
                                    }
                                    x = pt1.X; y = pt1.Y;
                                    position = x + y * gridDimensionX0;
                                    if( textBox[position].BackColor.Equals( Color.Transparent ) ) {
                                        for( int k = 0; k < cvData.Count; k++ ) {
                                            if( cvData[k][0] == x && cvData[k][1] == y ) {
                                                removeIndices.Add( k );
                                            }
                                        }
                                    }
                                }
                            }
                            // Removal runs from the end so that the queued indices still point at
                            // the right records.
                            for( int k = cvData.Count - 1; k >= 0; k-- ) {
                                if( removeIndices.IndexOf( k ) != -1 ) {
                                    cvData.RemoveAt( k ); cvCount--;
                                }
                            }
                        }
                        // The rotation is cleared here, before IsAllSolved, so the check and the
                        // loops after it work in grid coordinates. ResetCoordinate runs, each flag
                        // that is set is cleared, and the grid sizes come back from
                        // gridDimensionX0 and gridDimensionY0.
                        undoCount = cvData.Count;
                        if( foreRotate || backRotate || doubleRotate ) {
                            ResetCoordinate();
                            if( foreRotate ) {
                                foreRotate = false;
                            }
                            if( backRotate ) {
                                backRotate = false;
                            }
                            if( doubleRotate ) {
                                doubleRotate = false;
                            }
                            gridDimensionX = gridDimensionX0;
                            gridDimensionY = gridDimensionY0;
                        }
                        // When the rebuilt layout fails IsAllSolved, hidden cells are added around
                        // cells holding "1". wholePath comes from GetWholePath0, and its Count is
                        // compared with hideSize to decide when enough cells are hidden.
                        if( !IsAllSolved( 0 ) ) {
                            found = false;
                            int hiddenCount = 0;
                            List<Point> wholePath = GetWholePath0();
                            List<Point> otherPath = new List<Point>();
                            for( int i = 0; i < gridDimensionY; i++ ) {
                                for( int j = 0; j < gridDimensionX; j++ ) {
                                    Point pt1 = new Point( j, i );
                                    if( foreRotate || backRotate || doubleRotate ) {
                                        pt1 = Transformation( j, i );
                                    }
                                    x = pt1.X; y = pt1.Y;
                                    // A "1" cell has each orthogonal neighbour that is not already
                                    // 1 forced to 1 in both orgHide and isHide. Any such write
                                    // sets found to true.
                                    if( currentData[j, i].Equals( "1" ) ) {
                                        if( j > 0 && isHide[j - 1, i] != 1 ) {
                                            orgHide[x - 1, y] = isHide[x - 1, y] = 1;
                                            found = true;
                                        } else {
                                            // Neighbours that are already hidden or lie outside
                                            // the grid are collected in otherPath. The list is
                                            // shared by all cells of the scan and is not cleared
                                            // between them.
                                            otherPath.Add( new Point( x - 1, y ) );
                                        }
                                        if( j < gridDimensionX - 1 && isHide[j + 1, i] != 1 ) {
                                            orgHide[x + 1, y] = isHide[x + 1, y] = 1;
                                            found = true;
                                        } else {
                                            otherPath.Add( new Point( x + 1, y ) );
                                        }
                                        if( i > 0 && isHide[j, i - 1] != 1 ) {
                                            orgHide[x, y - 1] = isHide[x, y - 1] = 1;
                                            found = true;
                                        } else {
                                            otherPath.Add( new Point( x, y - 1 ) );
                                        }
                                        if( i < gridDimensionY - 1 && isHide[j, i + 1] != 1 ) {
                                            orgHide[x, y + 1] = isHide[x, y + 1] = 1;
                                            found = true;
                                        } else {
                                            otherPath.Add( new Point( x, y + 1 ) );
                                        }
                                        // If a neighbour was newly hidden and wholePath.Count is
                                        // exactly one short of hideSize, the "1" cell itself is
                                        // painted backColor and the column loop ends.
                                        if( found && wholePath.Count == hideSize - 1 ) {
                                            textBox[x + y * gridDimensionX0].BackColor = backColor;
                                            break;
                                        } else if( otherPath.Count > 0 ) {
                                            // Otherwise hiddenCount starts at wholePath.Count, and
                                            // each newly hidden diagonal neighbour adds one.
                                            // Reaching hideSize sets found, switches mode to 2 and
                                            // leaves the column loop. For example, with hideSize 6
                                            // and wholePath.Count 4, two diagonal writes end the
                                            // scan.
                                            hiddenCount = wholePath.Count;
                                            if( hiddenCount == hideSize ) {
                                                found = true;
                                                mode = 2; break;
                                            }
                                            // Each diagonal is only hidden when both of its grid
                                            // coordinates are inside the grid and it is not hidden
                                            // yet.
                                            if( j > 0 && i > 0 && isHide[j - 1, i - 1] != 1 ) {
                                                orgHide[x - 1, y - 1] = isHide[x - 1, y - 1] = 1;
                                                hiddenCount++;
                                                if( hiddenCount == hideSize ) {
                                                    found = true;
                                                    mode = 2; break;
                                                }
                                            }
                                            if( j < gridDimensionX - 1 && i > 0 && isHide[j + 1, i - 1] != 1 ) {
                                                orgHide[x + 1, y - 1] = isHide[x + 1, y - 1] = 1;
                                                hiddenCount++;
                                                if( hiddenCount == hideSize ) {
                                                    found = true;
                                                    mode = 2; break;
                                                }
                                            }
                                            if( j > 0 && i < gridDimensionY - 1 && isHide[j - 1, i + 1] != 1 ) {
                                                orgHide[x - 1, y + 1] = isHide[x - 1, y + 1] = 1;
                                                hiddenCount++;
                                                if( hiddenCount == hideSize ) {
                                                    found = true;
                                                    mode = 2; break;
                                                }
                                            }
                                            if( j < gridDimensionX - 1 && i < gridDimensionY - 1 && isHide[j + 1, i + 1] != 1 ) {
                                                orgHide[x + 1, y + 1] = isHide[x + 1, y + 1] = 1;
                                                hiddenCount++;
                                                if( hiddenCount == hideSize ) {
                                                    found = true;
                                                    mode = 2; break;
                                                }
                                            }
                                        }

                                    }
                                }
                                // The breaks above leave only the column loop. This check ends the
                                // row loop once any cell has set found.
                                if( found ) {
                                    break;
                                }
                            }
                            //解答を中止する
                            quitSolve = true;
                            // quitSolve is set whether or not the scan changed anything. In the
                            // next-puzzle flow, automatic generation overwrites the board through
                            // CorrectSolution; otherwise status label 1 shows the failure text.
                            if( isNext ) {
                                if( autoMake ) {
                                    CorrectSolution();
                                } else {
                                    SetStatusLabel( 1, "解答に失敗しました" );
                                }
                            }
                            if( !found ) {
                                // When no cell was changed, flags 6 and id 22 send control to the
                                // undecided-cell scan below.
                                flags = 6; id = 22;
                            }
                        } else {
                            // A layout that already passes IsAllSolved only needs the mode 2
                            // repaint.
                            mode = 2;
                        }
                    }
                    if( mode == 2 ) {
                        // mode 2 rewrites the board from isHide. Values -1 and 0 both become line
                        // (0) in isHide and orgHide, while 1 stays hidden. routeData is emptied
                        // because its cells are now part of this state.
                        routeData.Clear();
                        for( int i = 0; i < gridDimensionY; i++ ) {
                            for( int j = 0; j < gridDimensionX; j++ ) {
                                //線
                                if( isHide[j, i] == -1 || isHide[j, i] == 0 ) {
                                    orgHide[j, i] = isHide[j, i] = 0;
                                    Point pt1 = new Point( j, i );
                                    if( foreRotate || backRotate || doubleRotate ) {
                                        pt1 = Transformation( j, i );
                                    }
                                    x = pt1.X; y = pt1.Y;
                                    position = x + y * gridDimensionX0;
                                    if( !textBox[position].BackColor.Equals( lineColor ) ) {
                                        textBox[position].BackColor = lineColor;
                                        cvData.Add( new int[] { x, y, 0, -1, cvCount } );
                                        cvCount++;
                                        undoCount = cvData.Count;
                                    }
                                } else if( isHide[j, i] == 1 ) {
                                    //○と◇
                                    orgHide[j, i] = isHide[j, i] = 1;
                                    Point pt1 = new Point( j, i );
                                    if( foreRotate || backRotate || doubleRotate ) {
                                        pt1 = Transformation( j, i );
                                    }
                                    x = pt1.X; y = pt1.Y;
                                    position = x + y * gridDimensionX0;
                                    // A hidden cell is recoloured only while it is still
                                    // Transparent, whereas a line cell is recoloured whenever it
                                    // is not already lineColor.
                                    if( textBox[position].BackColor.Equals( Color.Transparent ) ) {
                                        textBox[position].BackColor = backColor;
                                        cvData.Add( new int[] { x, y, 1, -1, cvCount } );
                                        cvCount++;
                                        undoCount = cvData.Count;
                                    }
                                }
                            }
                        }

                        //currentDataの位置を回転前の配置に戻す
                        string[,] tempData = new string[maxDim, maxDim];
                        // currentData is rebuilt at the transformed positions: the value at grid
                        // (j, k) moves to Transformation(j, k). Without rotation every entry stays
                        // where it was.
                        for( int j = 0; j < gridDimensionX; j++ ) {
                            for( int k = 0; k < gridDimensionY; k++ ) {
                                Point pt1 = new Point( j, k );
                                if( foreRotate || backRotate || doubleRotate ) {
                                    pt1 = Transformation( j, k );
                                }
                                tempData[pt1.X, pt1.Y] = currentData[j, k];
                            }
                        }
                        // The new array has the same maxDim by maxDim shape as tempData, so
                        // Array.Copy moves every element to the same index.
                        currentData = new string[maxDim, maxDim];
                        Array.Copy( tempData, currentData, tempData.Length );
                        tempData.Initialize();

                        // The rotation is cleared only after the remap, because the remap still
                        // needs Transformation.
                        if( foreRotate || backRotate || doubleRotate ) {
                            ResetCoordinate();
                            if( foreRotate ) {
                                foreRotate = false;
                            }
                            if( backRotate ) {
                                backRotate = false;
                            }
                            if( doubleRotate ) {
                                doubleRotate = false;
                            }
                            gridDimensionX = gridDimensionX0;
                            gridDimensionY = gridDimensionY0;
                        }
                        // A board that still fails IsAllSolved gets flags 6 so the undecided scan
                        // runs, and solving is stopped as in the branch above.
                        if( !IsAllSolved( 0 ) ) {
                            flags = 6;
                            //解答を中止する
                            quitSolve = true;
                            if( isNext ) {
                                if( autoMake ) {
                                    CorrectSolution();
                                } else {
                                    SetStatusLabel( 1, "解答に失敗しました" );
                                }
                            }
                        }
                    }
                }
                // flags 6 marks every cell without a decision as -1 in isHide, using grid
                // coordinates for isHide and the transformed point for the textBox.
                if( flags == 6 ) {
                    int undecidedCount = 0;
                    for( int i = 0; i < gridDimensionY; i++ ) {
                        for( int j = 0; j < gridDimensionX; j++ ) {
                            Point pt1 = new Point( j, i );
                            if( foreRotate || backRotate || doubleRotate ) {
                                pt1 = Transformation( j, i );
                            }
                            int position = pt1.X + pt1.Y * gridDimensionX0;
                            // In placement modes 1, 2 and 4, undecided cells are found by black
                            // text and undecidedCount is never counted. In those modes it stays 0.
                            if( placeMode != 1 && placeMode != 2 && placeMode != 4 ) {
                                if( textBox[position].BackColor.Equals( Color.Transparent ) ) {
                                    isHide[j, i] = -1;
                                    undecidedCount++;
                                }
                            } else {
                                if( textBox[position].ForeColor.Equals( Color.Black ) ) {
                                    isHide[j, i] = -1;
                                }
                            }
                        }
                    }
                    // When nothing is undecided, mode 1 steps down to mode 0 and keeps its id. A
                    // mode that was already 0 gets id -1, which keeps the stop check below from
                    // running.
                    if( undecidedCount == 0 ) {
                        if( mode == 1 ) {
                            mode = 0;
                        } else if( mode == 0 ) {
                            id = -1;
                        }
                    }
                    // Solving stops here only for mode 0 with a non-negative id other than 20 and
                    // a board that fails IsAllSolved.
                    if( mode == 0 && id >= 0 && id != 20 && !IsAllSolved( 0 ) ) {
                        //解答を中止する
                        quitSolve = true;
                        if( isNext ) {
                            if( autoMake ) {
                                CorrectSolution();
                            } else {
                                SetStatusLabel( 1, "解答に失敗しました" );
                            }
                        }
                    }
                    // orgHide takes every value of isHide, including the -1 marks set just above.
                    Array.Copy( isHide, orgHide, isHide.Length );
                }
                // After the mode 3 work, the current cell is refreshed and the textBox at
                // currentIndex is selected.
                SetCurrentCell();
                SelectTextBox( currentIndex, true );
            }

            // A pattern is solved on the worker that places its numbers afterwards, so that
            // worker is neither stopped nor is the board finished here.
            if( placeMode == 2 ) {
                return;
            }
            // In the next-puzzle flow a stopped solve ends here. A running worker thread is
            // aborted, the arrow cursor is restored, timer1 is disabled and the buttons are set
            // from flags. Outside that flow, a board that fails IsAllSolved returns with no
            // further changes.
            if( isNext && quitSolve ) {
                if( currentThread != null && currentThread.IsAlive ) {
                    currentThread.Abort();
                    Cursor = Cursors.Arrow;
                    EnableTimer1( false );
                }
                SetButtonStatus( flags );
                return;
            } else if( !isNext && !IsAllSolved( 0 ) ) {
                return;
            }
            // Control reaches this point either in the next-puzzle flow with solving not stopped,
            // or outside it with a board that passes IsAllSolved. A running worker is ended the
            // same way, and the buttons follow flags only in the next-puzzle flow.
            if( currentThread != null && currentThread.IsAlive ) {
                currentThread.Abort();
                Cursor = Cursors.Arrow;
                EnableTimer1( false );
                if( isNext ) {
                    SetButtonStatus( flags );
                }
            }
            // Rotation is cleared so that the loops below can use grid coordinates as textBox
            // positions directly.
            if( foreRotate || backRotate || doubleRotate ) {
                ResetCoordinate();
                if( foreRotate ) {
                    foreRotate = false;
                }
                if( backRotate ) {
                    backRotate = false;
                }
                if( doubleRotate ) {
                    doubleRotate = false;
                }
                gridDimensionX = gridDimensionX0;
                gridDimensionY = gridDimensionY0;
            }

            //変更された不正マスがあるかどうか
            for( int i = 0; i < gridDimensionY0; i++ ) {
                for( int j = 0; j < gridDimensionX0; j++ ) {
                    for( int k = 0; k < cvData.Count; k++ ) {
                        if( cvData[k][0] == j && cvData[k][1] == i ) {
                            if( cvData[k][2] != isHide[j, i] ) {
                                cvData[k][2] = isHide[j, i];
                            }
                        }
                    }
                }
            }

            //配置後（回答チェック）
            if( !isNext ) {
                // Outside the next-puzzle flow the board is repainted from isHide after the check.
                int position;
                for( int i = 0; i < gridDimensionY0; i++ ) {
                    for( int j = 0; j < gridDimensionX0; j++ ) {
                        position = j + i * gridDimensionX0;
                        // Undecided cells are drawn as line and recorded with state 0, while line
                        // cells that were already decided are repainted without a record.
                        if( isHide[j, i] == -1 ) {
                            if( !textBox[position].BackColor.Equals( lineColor ) ) {
                                textBox[position].BackColor = lineColor;
                                cvData.Add( new int[] { j, i, 0, -1, cvCount } );
                                cvCount++;
                                undoCount = cvData.Count;
                            }
                        } else if( isHide[j, i] == 0 ) {
                            if( !textBox[position].BackColor.Equals( lineColor ) ) {
                                textBox[position].BackColor = lineColor;
                            }
                        } else if( isHide[j, i] == 1 ) {
                            if( !textBox[position].BackColor.Equals( backColor ) ) {
                                textBox[position].BackColor = backColor;
                            }
                        }
                        // Each cell's text is copied back into currentData, so it matches what the
                        // textBox shows.
                        currentData[j, i] = textBox[position].Text;
                    }
                }
                SetButtonStatus( 4 );
            }
        }

        /// <summary>
        /// ボタンの使用の可否を設定する
        /// </summary>
        private void SetButtonStatus( int enableBelow ) {
            // Buttons with an index below enableBelow, or 6 and above, are candidates. For
            // example, enableBelow = 4 leaves buttons 4 and 5 disabled.
            buttonEnabled.Clear();

            //buttonEnabledを作る
            for( int i = 0; i < button.Length; i++ ) {
                // buttonEnabled starts empty on every call and collects the indices of buttons
                // that pass the checks below; EnableButtons runs once the list is complete.
                if( i < enableBelow || i >= 6 ) {
                    // Button 6 is added only when at least one textBox has a background other than
                    // Transparent.
                    if( i == 6 ) {
                        bool allTransparent = true;
                        for( int j = 0; j < textBox.Length; j++ ) {
                            if( !textBox[j].BackColor.Equals( Color.Transparent ) ) {
                                allTransparent = false; break;
                            }
                        }
                        if( allTransparent ) { // 盤面に配置がないなら使用不可
                            continue;
                        }
                    } else if( i == 7 && undoCount <= 0 ||
                               i == 8 && undoCount >= 0 && undoCount == cvData.Count ||
                               i > 8 && i < 10 || i > 10 && i < 23 ) {
                        // Among the other candidates, button 7 needs undoCount above 0, and button
                        // 8 is left out when undoCount equals the record count. Buttons 9 and 11
                        // to 22 are never added. Button 10, the buttons from 23 up and those below
                        // enableBelow are added whenever they are candidates.
                        continue;
                    }
                    //使用可能にしておく
                    buttonEnabled.Add( i );
                }
            }

            EnableButtons();

            // Tool strip button 1 is enabled only while saveData is false, button 6 is always
            // disabled, and every other tool strip button is enabled.
            for( int i = 0; i < toolStripButton.Length; i++ ) {
                if( i == 1 ) {
                    toolStripButton[i].Enabled = !saveData;
                } else if( i == 6 ) {
                    toolStripButton[i].Enabled = false;
                } else {
                    toolStripButton[i].Enabled = true;
                }
            }
        }

        /// <summary>
        /// 盤面のすべての数字と○と◇が条件を満たしているかどうかを調べる
        /// </summary>
        private bool IsAllSolved( int mode ) {
            // routePath is copied first and restored at the end because every check below clears
            // and refills it, so the caller finds routePath unchanged on return.
            List<Point> holdPath = new List<Point>();

            //routePathのコピー
            for( int i = 0; i < routePath.Count; i++ ) {
                holdPath.Add( routePath[i] );
            }

            bool solved = true;
            // Each numbered cell must start a region whose size equals its number. Mode 0 walks
            // with GetRoutePath and any other mode uses IslandSize. A "4" whose region has 5 cells
            // fails.
            for( int i = 0; i < gridDimensionY; i++ ) {
                for( int j = 0; j < gridDimensionX; j++ ) {
                    if( !currentData[j, i].Equals( string.Empty ) ) {
                        orgPoint = new Point( j, i );
                        routePath.Clear(); routePath.Add( orgPoint );
                        turnOver = 0;
                        if( mode == 0 ) {
                            GetRoutePath( new Point( j, i ), false );
                        } else {
                            IslandSize( new Point( j, i ) );
                        }
                        if( routePath.Count != int.Parse( currentData[j, i] ) ) {
                            // This break leaves only the column loop; the !solved check after it
                            // ends the row loop.
                            solved = false; break;
                        }
                        if( mode == 0 ) {
                            // In mode 0 the region must also contain no numbered cell besides its
                            // own; a second number fails the check.
                            int numberCount = 0;
                            for( int k = 0; k < routePath.Count; k++ ) {
                                if( !currentData[routePath[k].X, routePath[k].Y].Equals( string.Empty ) ) {
                                    numberCount++;
                                }
                            }
                            if( numberCount > 1 ) {
                                solved = false; break;
                            }
                        }
                    }

                    //○と◇
                    if( isHide[j, i] == 1 ) {
                        // Each hidden cell must start a GetRoutePath walk with the second argument
                        // true that covers exactly hideSize cells, and every cell on that walk
                        // must pass CanHide.
                        orgPoint = new Point( j, i );
                        routePath.Clear(); routePath.Add( orgPoint );
                        turnOver = 0;
                        GetRoutePath( new Point( j, i ), true );
                        if( routePath.Count != hideSize ) {
                            solved = false; break;
                        }
                        for( int k = 0; k < routePath.Count; k++ ) {
                            if( !CanHide( routePath[k].X, routePath[k].Y ) ) {
                                solved = false; break;
                            }
                        }
                        if( !solved ) {
                            break;
                        }
                    }
                }
                if( !solved ) {
                    break;
                }
            }

            //routePathを元に戻す
            routePath.Clear();
            for( int i = 0; i < holdPath.Count; i++ ) {
                routePath.Add( holdPath[i] );
            }
            return solved;
        }

        /// <summary>
        /// 記録しておいた正しい配置で盤面を書き換える
        /// </summary>
        private void CorrectSolution() {
            // Rotation is cleared first so that j and i index orgHide00, isHide and textBox in
            // grid coordinates.
            if( foreRotate || backRotate || doubleRotate ) {
                ResetCoordinate();
                if( foreRotate ) {
                    foreRotate = false;
                }
                if( backRotate ) {
                    backRotate = false;
                }
                if( doubleRotate ) {
                    doubleRotate = false;
                }
                gridDimensionX = gridDimensionX0;
                gridDimensionY = gridDimensionY0;
            }

            // Each cell is set from orgHide00: 1 becomes hidden and 0 becomes line, in both isHide
            // and orgHide. A colour change is recorded with the previous isHide value in field 3.
            // Any other value in orgHide00 shows the failure text and stops both loops, leaving
            // the remaining cells unchanged.
            bool failed = false;
            for( int i = 0; i < gridDimensionY; i++ ) {
                for( int j = 0; j < gridDimensionX; j++ ) {
                    int position = j + i * gridDimensionX0;
                    if( orgHide00[j, i] == 1 ) {
                        if( !textBox[position].BackColor.Equals( backColor ) ) {
                            textBox[position].BackColor = backColor;
                            cvData.Add( new int[] { j, i, 1, isHide[j, i], cvCount } );
                            cvCount++;
                        }
                        orgHide[j, i] = isHide[j, i] = 1;
                    } else if( orgHide00[j, i] == 0 ) {
                        if( !textBox[position].BackColor.Equals( lineColor ) ) {
                            textBox[position].BackColor = lineColor;
                            cvData.Add( new int[] { j, i, 0, isHide[j, i], cvCount } );
                            cvCount++;
                        }
                        orgHide[j, i] = isHide[j, i] = 0;
                    } else {
                        SetStatusLabel( 1, "解答に失敗しました" );
                        failed = true; break;
                    }
                    // undoCount tracks the record count after every cell, so it is correct even
                    // when the loop stops early.
                    undoCount = cvData.Count;

                }
                if( failed ) {
                    break;
                }
            }
        }
    }
}
