/*
 * Lets the user set the board's pattern and then places number clues and solves the board. One
 * button toggles between editing a pattern of cells equal to 1 in isHide and committing it.
 * Committing checks the pattern, copies it into the orgHide arrays, generates clues if none were
 * typed, and may hand the clues to a worker thread that calls SolveAllAtOnce. The routines share
 * isHide, currentData, routePath and turnOver. Each region walk here loads routePath with a start
 * cell, resets turnOver, calls GetRoutePath or IslandSize, then reads routePath back, so that
 * order must stay intact. The rotation helpers find and map how the board is turned by matching
 * the clue stored in orgData.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
			namespace Canal
			{
				public partial class Form1 : Form
				{
					/// <summary>
					/// The caption on button[2] selects the action: the first caption enters
					/// pattern mode through MakePatternedPuzzle, and the second checks and commits
					/// the pattern, then places the clues.
					/// </summary>
					private void button2_Click(object sender, EventArgs e)
					{
						// The click is ignored while a solver thread is still running, so the
						// board is not changed under it.
						if (currentThread != null && currentThread.IsAlive)
						{
							return;
						}
						// mark stays true only if orgHide0 holds no cell equal to 1; further down
						// it is reused to mean that the route walk has started.
						bool mark = true;
						if (button[2].Text.Equals("パターン出題(&P)"))
						{
							bool noNumber = true;
							bool undecided = false;
							// placeMode is switched to 2 before any dialog is shown, so each early
							// return below puts previousMode back.
							int previousMode = placeMode;
							placeMode = 2;
							autoMake = false;
							for (int i = 0; i < gridDimensionY; i++)
							{
								for (int j = 0; j < gridDimensionX; j++)
								{
									if (orgHide0[j, i] == 1)
									{
										mark = false;
									}
									if (orgHide0[j, i] == -1)
									{
										undecided = true;
									}
									if (!currentData[j, i].Equals(string.Empty))
									{
										noNumber = false;
									}
								}
							}
							// The dialog appears only when the board already holds a pattern cell
							// or a number; an empty board goes straight to a fresh pattern.
							if (!mark || !noNumber)
							{
								DialogResult dialogResult = MessageBox.Show("現在のパズルパターンを利用しますか？", "確認", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);
								if (dialogResult.Equals(DialogResult.Yes))
								{
									// Reusing the pattern needs at least one cell equal to 1 and
									// no -1 cell in orgHide0; otherwise a warning is shown, the
									// mode is restored and nothing changes.
									if (mark | undecided)
									{
										MessageBox.Show("パズルを全解答し, パターンを確定してから\nパターン出題を行ってください", "注意");
										placeMode = previousMode;
										return;
									}
									// Mode 0 keeps the committed pattern in isHide and wipes only
									// the numbers.
									Array.Copy(orgHide0, isHide, orgHide0.Length);
									MakePatternedPuzzle(0);
								}
								else if (dialogResult.Equals(DialogResult.No))
								{
									// If the board is unsaved, the user is offered a save first,
									// and a result of 1 from ConfirmSaveData aborts.
									if (!saveData && ConfirmSaveData(1) == 1)
									{
										placeMode = previousMode;
										return;
									}
									ClearTableModification();
									MakePatternedPuzzle(1);
								}
								else
								{
									placeMode = previousMode;
									return;
								}
							}
							else
							{
								MakePatternedPuzzle(1);
							}
							// currentIndex is -1 after MakePatternedPuzzle, so the focus line
							// depends on SetCurrentCell having set it.
							SetCurrentCell();
							textBox[currentIndex].Focus();
						}
						else if (button[2].Text.Equals("出題完了(&P)"))
						{
							SetStatusLabel(1, "");
							bool hasNumber = false;
							bool invalidPattern = false;
							// hideSize counts the cells equal to 1 and is later compared with the
							// length of the route found from the first of them.
							hideSize = 0;
							for (int k = 0; k < gridDimensionY; k++)
							{
								for (int l = 0; l < gridDimensionX; l++)
								{
									if (isHide[l, k] == 1)
									{
										hideSize++;
										// Every cell equal to 1 must pass CanHide; one failure
										// marks the whole pattern invalid and skips the route
										// check.
										if (!CanHide(l, k))
										{
											invalidPattern = true;
										}
									}
									if (!currentData[l, k].Equals(string.Empty))
									{
										hasNumber = true;
									}
								}
							}
							if (!invalidPattern)
							{
								// Because mark now means the walk has started, GetRoutePath runs
								// once, from the first cell equal to 1 in row-major order.
								mark = false;
								routePath.Clear();
								for (int m = 0; m < gridDimensionY; m++)
								{
									for (int n = 0; n < gridDimensionX; n++)
									{
										if (isHide[n, m] == 1)
										{
											if (!mark)
											{
												routePath.Add(new Point(n, m));
												turnOver = 0;
												GetRoutePath(new Point(n, m), true);
												mark = true;
											}
										}
										else if (textBox[n + m * gridDimensionX].BackColor.Equals(Color.Transparent))
										{
											// Cells not equal to 1 whose box is still Transparent
											// change from -1 to 0, so no undecided value remains
											// there in the committed pattern.
											isHide[n, m] = 0;
										}
									}
								}
								// The pattern is valid only when routePath holds exactly hideSize
								// cells after the walk; any difference, such as 6 against 3,
								// rejects it.
								if (hideSize != routePath.Count)
								{
									invalidPattern = true;
								}
							}
							if (invalidPattern)
							{
								DialogResult dialogResult = MessageBox.Show("水路マスのパターンが不適切です\n出題を続けますか？\n", "確認", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
								// OK returns and stays in pattern mode so the user can keep
								// editing; Cancel leaves setting mode and resets the form to its
								// idle state.
								if (dialogResult.Equals(DialogResult.OK))
								{
									return;
								}
								if (dialogResult.Equals(DialogResult.Cancel))
								{
									placeMode = -1;
									saveData = true;
									cvData.Clear();
									cvMode = -1;
									undoCount = (redoCount = (cvCount = 0));
									button[2].Text = "パターン出題(&P)";
									SetStatusLabel(1, "");
									buttonEnabled.Clear();
									for (int index = 0; index < button.Length; index++)
									{
										// The idle state enables buttons 0 to 2, button 10 and
										// every index above 22, plus all tool strip buttons except
										// 1 and 6.
										if (index < 3 || index == 10 || index > 22)
										{
											buttonEnabled.Add(index);
										}
									}
									EnableButtons();
									for (int index = 0; index < toolStripButton.Length; index++)
									{
										if (index == 1 || index == 6)
										{
											toolStripButton[index].Enabled = false;
										}
										else
										{
											toolStripButton[index].Enabled = true;
										}
									}
									return;
								}
							}
							button[2].Text = "パターン出題(&P)";
							// From here on, orgHide, orgHide0 and orgHide00 all match the accepted
							// isHide.
							Array.Copy(isHide, orgHide, isHide.Length);
							Array.Copy(isHide, orgHide0, isHide.Length);
							Array.Copy(isHide, orgHide00, isHide.Length);
							SetStatusLabel(1, "");
							saveData = false;
							quitProcess = false;
							// While clues are placed and solved, only button 9 and the tool strip
							// buttons from index 6 up stay enabled.
							buttonEnabled.Clear();
							buttonEnabled.Add(9);
							EnableButtons();
							for (int index = 0; index < toolStripButton.Length; index++)
							{
								if (index >= 6)
								{
									toolStripButton[index].Enabled = true;
								}
								else
								{
									toolStripButton[index].Enabled = false;
								}
							}
							// Clues are generated only when the user typed none; otherwise the
							// typed numbers are used.
							if (!hasNumber)
							{
								ArrangeNumericCell();
							}
							// Clues equal to "1" are left out of numberCells; if at most one other
							// clue remains, the board is refreshed directly without the solver
							// thread.
							List<Point> numberCells = new List<Point>();
							for (int row = 0; row < gridDimensionY; row++)
							{
								for (int col = 0; col < gridDimensionX; col++)
								{
									if (!currentData[col, row].Equals(string.Empty) && !currentData[col, row].Equals("1"))
									{
										numberCells.Add(new Point(col, row));
									}
								}
							}
							if (numberCells.Count > 1)
							{
								// StartSolvePuzzle ends by invoking followPlaceNumberDelegate on
								// the UI thread.
								Cursor = Cursors.WaitCursor;
								EnableTimer1(action: true);
								currentThread = new Thread(StartSolvePuzzle);
								currentThread.Start(numberCells);
							}
							else
							{
								FollowPlaceNumberOnTable();
								EnableTimer1(action: false);
							}
						}
					}

					/// <summary>
					/// flags 0 keeps the current pattern: it clears the numbers and colours each
					/// box from isHide (backColor for 1, lineColor otherwise). Any other value
					/// resets skipSolve and the number table for a blank start.
					/// </summary>
					private void MakePatternedPuzzle(int flags)
					{
						if (flags == 0)
						{
							for (int i = 0; i < gridDimensionY; i++)
							{
								for (int j = 0; j < gridDimensionX; j++)
								{
									int index = j + i * gridDimensionX;
									if (!textBox[index].Text.Equals(string.Empty))
									{
										// currentData is cleared only where the box shows text, so
										// this relies on the two staying in step.
										textBox[index].Text = (currentData[j, i] = string.Empty);
									}
									if (isHide[j, i] == 1)
									{
										textBox[index].BackColor = backColor;
									}
									else
									{
										textBox[index].BackColor = lineColor;
									}
								}
							}
						}
						else
						{
							skipSolve.Clear();
							ResetNumberTable();
						}
						button[2].Text = "出題完了(&P)";
						placeMode = 2;
						// Undo and redo history and the current cell are reset; in pattern mode
						// only button 2 and tool strip buttons 2 to 5 and above 6 are enabled.
						currentIndex = -1;
						mouseMove = false;
						cvData.Clear();
						cvMode = (undoCount = (redoCount = 0));
						EnableTimer1(action: false);
						buttonEnabled.Clear();
						buttonEnabled.Add(2);
						EnableButtons();
						for (int k = 0; k < toolStripButton.Length; k++)
						{
							if ((k > 1 && k <= 5) || k > 6)
							{
								toolStripButton[k].Enabled = true;
							}
							else
							{
								toolStripButton[k].Enabled = false;
							}
						}
						SetStatusLabel(1, "出題が完了したら「出題完了」ボタンをクリックして下さい");
						SetStatusLabel(2, "");
					}

					/// <summary>
					/// Picks the routePath cell that shows the region's size: the centre of the
					/// bounding box if it lies on the route, otherwise a route cell in the centre
					/// column or row. Example: the route (1,1),(2,1),(3,1),(3,2),(3,3) has centre
					/// (2,2), which is off the route. Since 2 &gt; 2 is false, row 2 is searched
					/// and (3,2) is returned.
					/// </summary>
					private Point SetNumericCell()
					{
						int resultX = -1;
						int resultY = -1;
						int maxX;
						int maxY;
						int minX;
						int minY;
						// Starting max at 0 and min at the far edge lets the first route cell set
						// both bounds.
						maxX = (maxY = 0);
						minX = gridDimensionX - 1;
						minY = gridDimensionY - 1;
						for (int i = 0; i < routePath.Count; i++)
						{
							if (routePath[i].X > maxX)
							{
								maxX = routePath[i].X;
							}
							if (routePath[i].X < minX)
							{
								minX = routePath[i].X;
							}
							if (routePath[i].Y > maxY)
							{
								maxY = routePath[i].Y;
							}
							if (routePath[i].Y < minY)
							{
								minY = routePath[i].Y;
							}
						}
						int centerX;
						// A box two cells wide has no middle cell, so the column nearer the grid's
						// middle is chosen: on a 10-wide grid, columns 6 and 7 give 6 because 6 >
						// 5, while columns 2 and 3 give 3.
						if (minX == maxX - 1)
						{
							if (minX > gridDimensionX / 2)
							{
								centerX = minX;
							}
							else
							{
								centerX = maxX;
							}
						}
						else
						{
							centerX = (minX + maxX) / 2;
						}
						int centerY;
						if (minY == maxY - 1)
						{
							if (minY > gridDimensionY / 2)
							{
								centerY = minY;
							}
							else
							{
								centerY = maxY;
							}
						}
						else
						{
							centerY = (minY + maxY) / 2;
						}
						// A region that is a single row or column returns its centre without
						// checking routePath.
						if (minY == maxY || minX == maxX)
						{
							resultX = centerX;
							resultY = centerY;
						}
						else if (routePath.IndexOf(new Point(centerX, centerY)) != -1)
						{
							resultX = centerX;
							resultY = centerY;
						}
						else if (centerX > centerY)
						{
							// The larger centre coordinate chooses the search: a column scan when
							// centerX > centerY, a row scan otherwise. The first match in
							// routePath order wins.
							for (int j = 0; j < routePath.Count; j++)
							{
								if (centerX == routePath[j].X)
								{
									resultX = centerX;
									resultY = routePath[j].Y;
									break;
								}
							}
						}
						else
						{
							for (int k = 0; k < routePath.Count; k++)
							{
								if (centerY == routePath[k].Y)
								{
									resultX = routePath[k].X;
									resultY = centerY;
									break;
								}
							}
						}
						// If no route cell matches the centre column or row, the result is
						// (-1,-1).
						return new Point(resultX, resultY);
					}

					/// <summary>
					/// Generates clues when none exist. The first pass numbers each unvisited
					/// region of cells not equal to 1, then steps diagonally into a neighbouring
					/// region and numbers that one too. The second pass looks two steps across a
					/// single cell equal to 1 and moves or recentres numbers. It returns the
					/// settled cells, and button2_Click ignores the result.
					/// </summary>
					private List<Point> ArrangeNumericCell()
					{
						int targetX = 0;
						int targetY = 0;
						bool noNeighbor = false;
						Point cell = default(Point);
						List<Point> island = new List<Point>();
						List<Point> visited = new List<Point>();
						List<Point> settled = new List<Point>();
						for (int i = 0; i < gridDimensionY; i++)
						{
							for (int j = 0; j < gridDimensionX; j++)
							{
								// Cells equal to 1 are never numbered, and each other cell starts
								// a region at most once, as tracked by visited.
								if (isHide[j, i] != 1 && visited.IndexOf(new Point(j, i)) == -1)
								{
									routePath.Clear();
									routePath.Add(new Point(j, i));
									turnOver = 0;
									// IslandSize fills routePath with the region from this cell,
									// and its count becomes the clue written at the cell
									// SetNumericCell picks.
									IslandSize(new Point(j, i));
									cell = SetNumericCell();
									currentData[cell.X, cell.Y] = routePath.Count.ToString();
									for (int k = 0; k < routePath.Count; k++)
									{
										if (visited.IndexOf(routePath[k]) == -1)
										{
											visited.Add(routePath[k]);
										}
									}
									// island is a copy because routePath is overwritten when a
									// neighbouring region is walked below.
									island.Clear();
									for (int l = 0; l < routePath.Count; l++)
									{
										island.Add(routePath[l]);
									}
									// noNeighbor is reset once per region, not per cell, so after
									// one cell finds a diagonal target, later cells without one
									// act on their own position.
									noNeighbor = true;
									for (int m = 0; m < island.Count; m++)
									{
										int x = island[m].X;
										int y = island[m].Y;
										targetX = x;
										targetY = y;
										// Among the diagonals checked in the order up-left,
										// down-left, up-right, down-right, the last one that is
										// outside island, not equal to 1 and not IsIsolated
										// becomes the target.
										if (x > 0)
										{
											if (y > 0 && island.IndexOf(new Point(x - 1, y - 1)) == -1 && isHide[x - 1, y - 1] != 1 && !IsIsolated(1, x - 1, y - 1))
											{
												noNeighbor = false;
												targetX = x - 1;
												targetY = y - 1;
											}
											if (y < gridDimensionY - 1 && island.IndexOf(new Point(x - 1, y + 1)) == -1 && isHide[x - 1, y + 1] != 1 && !IsIsolated(1, x - 1, y + 1))
											{
												noNeighbor = false;
												targetX = x - 1;
												targetY = y + 1;
											}
										}
										if (x < gridDimensionX - 1)
										{
											if (y > 0 && island.IndexOf(new Point(x + 1, y - 1)) == -1 && isHide[x + 1, y - 1] != 1 && !IsIsolated(1, x + 1, y - 1))
											{
												noNeighbor = false;
												targetX = x + 1;
												targetY = y - 1;
											}
											if (y < gridDimensionY - 1 && island.IndexOf(new Point(x + 1, y + 1)) == -1 && isHide[x + 1, y + 1] != 1 && !IsIsolated(1, x + 1, y + 1))
											{
												noNeighbor = false;
												targetX = x + 1;
												targetY = y + 1;
											}
										}
										if (!noNeighbor)
										{
											for (int n = 0; n < routePath.Count; n++)
											{
												if (settled.IndexOf(routePath[n]) == -1)
												{
													settled.Add(routePath[n]);
												}
											}
											// An unvisited target has its region walked and
											// numbered, and then the loop stops; a target that
											// already holds a number also stops it.
											if (visited.IndexOf(new Point(targetX, targetY)) == -1)
											{
												routePath.Clear();
												routePath.Add(new Point(targetX, targetY));
												turnOver = 0;
												GetRoutePath(new Point(targetX, targetY), false);
												cell = SetNumericCell();
												currentData[cell.X, cell.Y] = routePath.Count.ToString();
												for (int v = 0; v < routePath.Count; v++)
												{
													if (visited.IndexOf(routePath[v]) == -1)
													{
														visited.Add(routePath[v]);
													}
												}
												for (int w = 0; w < routePath.Count; w++)
												{
													if (settled.IndexOf(routePath[w]) == -1)
													{
														settled.Add(routePath[w]);
													}
												}
												break;
											}
											if (!currentData[targetX, targetY].Equals(string.Empty))
											{
												break;
											}
										}
									}
								}
							}
						}
						// The second pass starts a fresh visited list but keeps settled, so
						// regions settled in the first pass are skipped.
						visited.Clear();
						for (int row = 0; row < gridDimensionY; row++)
						{
							for (int col = 0; col < gridDimensionX; col++)
							{
								// Only numbered cells other than "1" start a second-pass region.
								if (isHide[col, row] != 1 && visited.IndexOf(new Point(col, row)) == -1 && settled.IndexOf(new Point(col, row)) == -1 && !currentData[col, row].Equals(string.Empty) && !currentData[col, row].Equals("1"))
								{
									routePath.Clear();
									routePath.Add(new Point(col, row));
									turnOver = 0;
									GetRoutePath(new Point(col, row), false);
									for (int p = 0; p < routePath.Count; p++)
									{
										if (visited.IndexOf(routePath[p]) == -1)
										{
											visited.Add(routePath[p]);
										}
									}
									noNeighbor = true;
									island.Clear();
									for (int q = 0; q < routePath.Count; q++)
									{
										island.Add(routePath[q]);
									}
									for (int r = 0; r < island.Count; r++)
									{
										int x = island[r].X;
										int y = island[r].Y;
										targetX = x;
										targetY = y;
										// Targets lie two steps away across exactly one cell equal
										// to 1, and the last of left, right, up, down that passes
										// wins; in the left case, targetY keeps the y set above.
										if (x > 1 && island.IndexOf(new Point(x - 2, y)) == -1 && isHide[x - 1, y] == 1 && isHide[x - 2, y] != 1 && !IsIsolated(1, x - 2, y))
										{
											targetX = x - 2;
											noNeighbor = false;
										}
										if (x < gridDimensionX - 2 && island.IndexOf(new Point(x + 2, y)) == -1 && isHide[x + 1, y] == 1 && isHide[x + 2, y] != 1 && !IsIsolated(1, x + 2, y))
										{
											targetX = x + 2;
											targetY = y;
											noNeighbor = false;
										}
										if (y > 1 && island.IndexOf(new Point(x, y - 2)) == -1 && isHide[x, y - 1] == 1 && isHide[x, y - 2] != 1 && !IsIsolated(1, x, y - 2))
										{
											targetX = x;
											targetY = y - 2;
											noNeighbor = false;
										}
										if (y < gridDimensionY - 2 && island.IndexOf(new Point(x, y + 2)) == -1 && isHide[x, y + 1] == 1 && isHide[x, y + 2] != 1 && !IsIsolated(1, x, y + 2))
										{
											targetX = x;
											targetY = y + 2;
											noNeighbor = false;
										}
										if (!noNeighbor)
										{
											for (int s = 0; s < island.Count; s++)
											{
												if (settled.IndexOf(island[s]) == -1)
												{
													settled.Add(island[s]);
												}
											}
											// For an unsettled target, the clue moves from
											// (col,row) to the island cell that found it. The
											// target's region is then walked, and the first clue
											// in it that is neither on the target nor already at
											// the SetNumericCell cell moves there with the
											// region's count.
											if (settled.IndexOf(new Point(targetX, targetY)) == -1)
											{
												if (x != col || y != row)
												{
													currentData[x, y] = currentData[col, row];
													currentData[col, row] = string.Empty;
												}
												routePath.Clear();
												routePath.Add(new Point(targetX, targetY));
												turnOver = 0;
												GetRoutePath(new Point(targetX, targetY), false);
												for (int t = 0; t < routePath.Count; t++)
												{
													if (!currentData[routePath[t].X, routePath[t].Y].Equals(string.Empty) && (targetX != routePath[t].X || targetY != routePath[t].Y))
													{
														cell = SetNumericCell();
														if (!routePath[t].Equals(cell))
														{
															currentData[routePath[t].X, routePath[t].Y] = string.Empty;
															currentData[cell.X, cell.Y] = routePath.Count.ToString();
															break;
														}
													}
												}
												for (int u = 0; u < routePath.Count; u++)
												{
													if (visited.IndexOf(routePath[u]) == -1)
													{
														visited.Add(routePath[u]);
													}
												}
												for (int v = 0; v < routePath.Count; v++)
												{
													if (settled.IndexOf(routePath[v]) == -1)
													{
														settled.Add(routePath[v]);
													}
												}
												break;
											}
											// If the target is already settled but numbered, the
											// clue still moves to the island cell unless that cell
											// is the start itself.
											if (!currentData[targetX, targetY].Equals(string.Empty))
											{
												if (x == col && y == row)
												{
													break;
												}
												currentData[x, y] = currentData[col, row];
												currentData[col, row] = string.Empty;
												break;
											}
										}
									}
								}
							}
						}
						return settled;
					}

					/// <summary>
					/// Runs on the worker thread. It recentres each clue in cells on its region,
					/// then sets every cell to -1 and calls SolveAllAtOnce, and afterwards restores
					/// the isHide it had before solving. It also clears the caller's list.
					/// </summary>
					private void StartSolvePuzzle(object obj)
					{
						Point cell = default(Point);
						List<Point> cells = (List<Point>)obj;
						// savedHide is maxDim square, so isHide must hold at most maxDim*maxDim
						// entries for both copies to fit.
						int[,] savedHide = new int[maxDim, maxDim];
						Array.Copy(isHide, savedHide, isHide.Length);
						// In placeMode 0 the walks use the stored orgHide pattern; button2_Click
						// runs this with placeMode 2, so there the current isHide is used.
						if (placeMode == 0)
						{
							Array.Copy(orgHide, isHide, orgHide.Length);
						}
						for (int i = 0; i < cells.Count; i++)
						{
							routePath.Clear();
							routePath.Add(cells[i]);
							turnOver = 0;
							GetRoutePath(routePath[0], false);
							cell = SetNumericCell();
							// A clue whose chosen cell differs from where it sits is cleared and
							// rewritten at the chosen cell with the region size.
							if (!cell.Equals(cells[i]))
							{
								currentData[cells[i].X, cells[i].Y] = string.Empty;
							}
							currentData[cell.X, cell.Y] = routePath.Count.ToString();
						}
						cells.Clear();
						for (int j = 0; j < gridDimensionY; j++)
						{
							for (int k = 0; k < gridDimensionX; k++)
							{
								// Every cell is set to -1 so SolveAllAtOnce starts from an
								// undecided grid.
								isHide[k, j] = -1;
							}
						}
						SolveAllAtOnce();
						Array.Copy(savedHide, isHide, savedHide.Length);
						// Invoke runs followPlaceNumberDelegate on the UI thread and waits for it,
						// since the controls belong to that thread.
						Invoke(followPlaceNumberDelegate);
					}

					private void button3_Click(object sender, EventArgs e)
					{
					}

					/// <summary>
					/// Starts SolvePuzzle on a worker thread in placeMode 3 after clearing the
					/// undo, redo and quitSolve flags; while it runs, only button 9 and the tool
					/// strip buttons from 6 up are enabled.
					/// </summary>
					private void button4_Click(object sender, EventArgs e)
					{
						quitProcess = false;
						tryUndo = (tryRedo = false);
						placeMode = 3;
						SetStatusLabel(1, "考え中...");
						buttonEnabled.Clear();
						buttonEnabled.Add(9);
						EnableButtons();
						for (int i = 0; i < toolStripButton.Length; i++)
						{
							if (i >= 6)
							{
								toolStripButton[i].Enabled = true;
							}
							else
							{
								toolStripButton[i].Enabled = false;
							}
						}
						if (!isNext)
						{
							isNext = true;
						}
						quitSolve = false;
						Cursor = Cursors.WaitCursor;
						EnableTimer1(action: true);
						currentThread = new Thread(SolvePuzzle);
						currentThread.Start();
					}

					/// <summary>
					/// Maps a cell of the turned board back to the displayed grid, using the flags set by
					/// CoordinateRotation and the solver's turn. It also sets gridDimensionX/Y to the
					/// rotated size. For a 180° turn on a 5 by 3 grid, (4,0) becomes (0,2).
					/// </summary>
					private Point Transformation(int col, int row)
					{
						// The originals are kept because col is reassigned before row is computed
						// from the old column.
						int originalCol = col;
						int originalRow = row;
						if (doubleRotate)
						{
							gridDimensionX = gridDimensionX0;
							gridDimensionY = gridDimensionY0;
							col = gridDimensionX - 1 - originalCol;
							row = gridDimensionY - 1 - originalRow;
						}
						else
						{
							gridDimensionX = gridDimensionY0;
							gridDimensionY = gridDimensionX0;
							// On a 5 by 3 original, gridDimensionX becomes 3 here, so with
							// foreRotate the cell (0,0) maps to (0,2), and with backRotate it maps
							// to (4,0).
							if (foreRotate)
							{
								col = originalRow;
								row = gridDimensionX - 1 - originalCol;
							}
							else if (backRotate)
							{
								col = gridDimensionY - 1 - originalRow;
								row = originalCol;
							}
						}
						return new Point(col, row);
					}

					/// <summary>
					/// Rebuilds isHide, orgHide and currentData at the unrotated size from the
					/// boxes: Transparent gives -1, lineColor gives 0 and any other colour gives 1.
					/// The index uses gridDimensionX0 to match the displayed layout.
					/// </summary>
					private void ResetCoordinate()
					{
						for (int i = 0; i < gridDimensionY0; i++)
						{
							for (int j = 0; j < gridDimensionX0; j++)
							{
								int index = j + i * gridDimensionX0;
								if (textBox[index].BackColor.Equals(Color.Transparent))
								{
									isHide[j, i] = (orgHide[j, i] = -1);
								}
								else if (textBox[index].BackColor.Equals(lineColor))
								{
									isHide[j, i] = (orgHide[j, i] = 0);
								}
								else
								{
									isHide[j, i] = (orgHide[j, i] = 1);
								}
								currentData[j, i] = textBox[index].Text;
							}
						}
					}

					/// <summary>
					/// Finds how the board is turned by testing the clue stored in orgData (column,
					/// row, value) in four orientations: unchanged, 180°, backRotate and
					/// foreRotate. Example on a 5 by 3 original with orgData (4,0,n): the cells
					/// tried are (4,0) and (0,2), then, with the sizes swapped, (0,0) and (2,4).
					/// </summary>
					private void CoordinateRotation()
					{
						int col = orgData[0];
						int row = orgData[1];
						int number = orgData[2];
						// If the stored position lies outside the current size, nothing changes,
						// the flags included.
						if (col >= 0 && col < gridDimensionX && row >= 0 && row < gridDimensionY)
						{
							// A match needs a non-empty cell whose integer value equals the stored
							// number, and the first matching orientation sets the flags.
							if (!currentData[col, row].Equals(string.Empty) && int.Parse(currentData[col, row]) == number)
							{
								gridDimensionX = gridDimensionX0;
								gridDimensionY = gridDimensionY0;
								foreRotate = (backRotate = (doubleRotate = false));
							}
							else
							{
								gridDimensionX = gridDimensionX0;
								gridDimensionY = gridDimensionY0;
								col = gridDimensionX - 1 - orgData[0];
								row = gridDimensionY - 1 - orgData[1];
								if (!currentData[col, row].Equals(string.Empty) && int.Parse(currentData[col, row]) == number)
								{
									foreRotate = (backRotate = false);
									doubleRotate = true;
								}
								else
								{
									gridDimensionX = gridDimensionY0;
									gridDimensionY = gridDimensionX0;
									col = orgData[1];
									row = gridDimensionY - 1 - orgData[0];
									if (!currentData[col, row].Equals(string.Empty) && int.Parse(currentData[col, row]) == number)
									{
										foreRotate = false;
										backRotate = true;
										doubleRotate = false;
									}
									else
									{
										// If no orientation matches, the flags keep their earlier
										// values and the grid sizes stay swapped.
										col = gridDimensionX - 1 - orgData[1];
										row = orgData[0];
										if (!currentData[col, row].Equals(string.Empty) && int.Parse(currentData[col, row]) == number)
										{
											foreRotate = true;
											backRotate = (doubleRotate = false);
										}
									}
								}
							}
						}
					}
				}
			}
