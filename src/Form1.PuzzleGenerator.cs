/*
 * Builds a random puzzle layout of hidden cells and numbered open regions, then passes it on to
 * the form. PlaceNumberOnTable repeats attempts: SetInitialPattern fills isHide, where 1 means
 * hidden. A layout survives only if one GetRoutePath walk reaches every hidden cell, no 2x2 block
 * is hidden, the measured region sizes cover exactly the open cells, and no single swap of an open
 * cell and a hidden cell gives a second connected layout with the same hidden count. The survivor
 * may be flipped, gets one clue per open region, and ends the loop once IsAllSolved(0) returns
 * true. The steps share the fields routePath, turnOver, orgPoint and currentData, and the final
 * step is handed over through Invoke on followPlaceNumberDelegate.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Canal {
	public partial class Form1 : Form {
		/// <summary>
		/// Retries whole layouts until one passes every check or quitProcess is set. In both cases
		/// the code after the loop runs, so orgHide0 is filled and the delegate is invoked even
		/// when generation was stopped.
		/// </summary>
		private void PlaceNumberOnTable() {
			int routeLength;
			bool isSolved;
			// countedPoint holds open cells already assigned to a region, so each region is
			// measured once. tempList holds a copy of the region being processed, because the
			// nested GetRoutePath calls reuse routePath.
			List<Point> countedPoint = new List<Point>();
			List<Point> tempList = new List<Point>();
			
			while(true) {
				// Every attempt starts from a blank grid: -1 marks a cell that is not hidden, and
				// currentData holds no clues. CanHide relies on this while the pattern is built.
				for(int r=0; r<gridDimensionY; r++) {
					for(int c=0; c<gridDimensionX; c++) {
						isHide[c, r] = -1;
						currentData[c, r] = string.Empty;
					}
				}
				
				if(quitProcess) break;
				
				SetInitialPattern();
				
				// 隠し広がりの総数を算出
				isSolved = false;
				// GetRoutePath works on the shared routePath list. Each caller seeds the list with
				// the start cell, resets turnOver, makes the call and then reads routePath.Count.
				// With true the walk starts from a hidden cell, and here only the first hidden
				// cell in row-major order is used.
				routePath.Clear();
				
				for(int r=0; r<gridDimensionY; r++) {
					for(int c=0; c<gridDimensionX; c++) {
						if(isHide[c, r] == 1) {
							orgPoint = new Point(c, r);
							routePath.Add(orgPoint);
							turnOver = 0;
							GetRoutePath(orgPoint, true);
							isSolved = true;
							break;
						}
					}
					
					if(isSolved) break;
				}
				
				// 対角の同一隠し個所が存在する場合は、他の配置へ試行
				isSolved = true;
				// Rejects any 2x2 block of hidden cells. For each cell in the walk, a side
				// neighbour, the matching diagonal and the cell above or below all in the walk
				// close a square. For example, the cells (2,3), (1,3), (1,2) and (2,2) fail the
				// first test at (2,3).
				for(int i=0; i<routePath.Count; i++) {
					int PointX = routePath[i].X;
					int PointY = routePath[i].Y;
					
					if(routePath.IndexOf(new Point(PointX - 1, PointY)) != -1) {
						if(routePath.IndexOf(new Point(PointX - 1, PointY - 1)) != -1 && routePath.IndexOf(new Point(PointX, PointY - 1)) != -1) {
							isSolved = false;
							break;
						}
						
						if(routePath.IndexOf(new Point(PointX - 1, PointY + 1)) != -1 && routePath.IndexOf(new Point(PointX, PointY + 1)) != -1) {
							isSolved = false;
							break;
						}
					}
					
					if(routePath.IndexOf(new Point(PointX + 1, PointY)) != -1) {
						if(routePath.IndexOf(new Point(PointX + 1, PointY - 1)) != -1 && routePath.IndexOf(new Point(PointX, PointY - 1)) != -1) {
							isSolved = false;
							break;
						}
						
						if(routePath.IndexOf(new Point(PointX + 1, PointY + 1)) != -1 && routePath.IndexOf(new Point(PointX, PointY + 1)) != -1) {
							isSolved = false;
							break;
						}
					}
				}
				
				if(!isSolved) continue;
				
				// Every hidden cell must have been reached by the walk. A hidden cell missing from
				// routePath means the hidden cells are split, so the attempt is retried.
				for(int r=0; r<gridDimensionY; r++) {
					for(int c=0; c<gridDimensionX; c++) {
						if(isHide[c, r] == 1 && routePath.IndexOf(new Point(c, r)) == -1) {
							isSolved = false;
							break;
						}
					}
					
					if(!isSolved) break;
				}
				
				if(!isSolved && !quitProcess) continue;
				
				if(quitProcess) break;
				
				// routeLength is the number of hidden cells, since the check above proved that the
				// walk reached all of them.
				routeLength = routePath.Count;
				routePath.Clear();
				countedPoint.Clear();
				tempList.Clear();
				
				List<Point> releasedPoint = new List<Point>();
				
				// Measures each open region and tries to grow it by opening hidden cells on its
				// border. currentData receives the final size at the region's first cell in
				// row-major order. These sizes only feed the sum check below and are erased there.
				for(int r=0; r<gridDimensionY; r++) {
					for(int c=0; c<gridDimensionX; c++) {
						orgPoint = new Point(c, r);
						
						if(isHide[c, r] != 1 && countedPoint.IndexOf(orgPoint) == -1) {
							routePath.Clear();
							routePath.Add(orgPoint);
							turnOver = 0;
							GetRoutePath(orgPoint, false);
							
							int regionSize = routePath.Count;
							
							// tempList is a fixed copy of the region, because each trial walk
							// below overwrites routePath. Cells opened during the loop are not
							// added to it.
							for(int k=0; k<routePath.Count; k++) {
								tempList.Add(routePath[k]);
							}
							
							for(int k=0; k<tempList.Count; k++) {
								int PointX = tempList[k].X;
								int PointY = tempList[k].Y;
								
								// Trial opening of the hidden left neighbour. It is kept only if
								// the remaining hidden cells still form one walk of routeLength -
								// 1 cells and the region grows by exactly one. With routeLength 12
								// and regionSize 3, a walk of 11 and a new region of 4 keep it. A
								// region of 7 means the cell joined another open area, so it is
								// hidden again.
								if(PointX > 0 && tempList.IndexOf(new Point(PointX - 1, PointY)) == -1 && isHide[PointX - 1, PointY] == 1) {
									isHide[PointX - 1, PointY] = -1;
									routePath.Clear();
									
									isSolved = false;
									for(int i=0; i<gridDimensionY; i++) {
										for(int j=0; j<gridDimensionX; j++) {
											if(isHide[j, i] == 1) {
												routePath.Add(new Point(j, i));
												turnOver = 0;
												GetRoutePath(new Point(j, i), true);
												isSolved = true;
												break;
											}
										}
										
										if(isSolved) break;
									}
									
									if(routePath.Count == routeLength - 1) {
										routePath.Clear();
										routePath.Add(new Point(PointX, PointY));
										turnOver = 0;
										GetRoutePath(new Point(PointX, PointY), false);
										
										if(routePath.Count == regionSize + 1) {
											releasedPoint.Add(new Point(PointX - 1, PointY));
											routeLength--;
											regionSize++;
										}
										else {
											isHide[PointX - 1, PointY] = 1;
										}
									}
									else {
										isHide[PointX - 1, PointY] = 1;
									}
								}
								
								// Same trial as for the left neighbour, applied to the right
								// neighbour.
								if(PointX < gridDimensionX - 1 && tempList.IndexOf(new Point(PointX + 1, PointY)) == -1 && isHide[PointX + 1, PointY] == 1) {
									isHide[PointX + 1, PointY] = -1;
									routePath.Clear();
									
									isSolved = false;
									for(int i=0; i<gridDimensionY; i++) {
										for(int j=0; j<gridDimensionX; j++) {
											if(isHide[j, i] == 1) {
												routePath.Add(new Point(j, i));
												turnOver = 0;
												GetRoutePath(new Point(j, i), true);
												isSolved = true;
												break;
											}
										}
										
										if(isSolved) break;
									}
									
									if(routePath.Count == routeLength - 1) {
										routePath.Clear();
										routePath.Add(new Point(PointX, PointY));
										turnOver = 0;
										GetRoutePath(new Point(PointX, PointY), false);
										
										if(routePath.Count == regionSize + 1) {
											releasedPoint.Add(new Point(PointX + 1, PointY));
											routeLength--;
											regionSize++;
										}
										else {
											isHide[PointX + 1, PointY] = 1;
										}
									}
									else {
										isHide[PointX + 1, PointY] = 1;
									}
								}
								
								// Same trial, applied to the neighbour above.
								if(PointY > 0 && tempList.IndexOf(new Point(PointX, PointY - 1)) == -1 && isHide[PointX, PointY - 1] == 1) {
									isHide[PointX, PointY - 1] = -1;
									routePath.Clear();
									
									isSolved = false;
									for(int i=0; i<gridDimensionY; i++) {
										for(int j=0; j<gridDimensionX; j++) {
											if(isHide[j, i] == 1) {
												routePath.Add(new Point(j, i));
												turnOver = 0;
												GetRoutePath(new Point(j, i), true);
												isSolved = true;
												break;
											}
										}
										
										if(isSolved) break;
									}
									
									if(routePath.Count == routeLength - 1) {
										routePath.Clear();
										routePath.Add(new Point(PointX, PointY));
										turnOver = 0;
										GetRoutePath(new Point(PointX, PointY), false);
										
										if(routePath.Count == regionSize + 1) {
											releasedPoint.Add(new Point(PointX, PointY - 1));
											routeLength--;
											regionSize++;
										}
										else {
											isHide[PointX, PointY - 1] = 1;
										}
									}
									else {
										isHide[PointX, PointY - 1] = 1;
									}
								}
								
								// Same trial, applied to the neighbour below.
								if(PointY < gridDimensionY - 1 && tempList.IndexOf(new Point(PointX, PointY + 1)) == -1 && isHide[PointX, PointY + 1] == 1) {
									isHide[PointX, PointY + 1] = -1;
									routePath.Clear();
									
									isSolved = false;
									for(int i=0; i<gridDimensionY; i++) {
										for(int j=0; j<gridDimensionX; j++) {
											if(isHide[j, i] == 1) {
												routePath.Add(new Point(j, i));
												turnOver = 0;
												GetRoutePath(new Point(j, i), true);
												isSolved = true;
												break;
											}
										}
										
										if(isSolved) break;
									}
									
									if(routePath.Count == routeLength - 1) {
										routePath.Clear();
										routePath.Add(new Point(PointX, PointY));
										turnOver = 0;
										GetRoutePath(new Point(PointX, PointY), false);
										
										if(routePath.Count == regionSize + 1) {
											releasedPoint.Add(new Point(PointX, PointY + 1));
											routeLength--;
											regionSize++;
										}
										else {
											isHide[PointX, PointY + 1] = 1;
										}
									}
									else {
										isHide[PointX, PointY + 1] = 1;
									}
								}

							}
							
							// The stored size includes any cells opened above, because regionSize
							// was incremented for each one.
							currentData[c, r] = regionSize.ToString();

							for(int k=0; k<tempList.Count; k++) {
								countedPoint.Add(tempList[k]);
							}

							// Opened cells are marked as counted so that the outer scan does not
							// start a new region from them.
							for(int k=0; k<releasedPoint.Count; k++) {
								countedPoint.Add(releasedPoint[k]);
							}

							// 次のループ処理のため各リストをクリア
							tempList.Clear();
							releasedPoint.Clear();
						}
					}
				}
				
				countedPoint.Clear();

				// 数値が不一致なら再試行
				hideSize = routeLength = 0;
				
				// hideSize becomes the number of cells not covered by any recorded region, and
				// this must equal the hidden count. On a 5x5 grid with sizes summing to 15,
				// hideSize is 25 - 15 = 10, and the attempt survives only if exactly 10 cells are
				// hidden. The clues are erased as they are read.
				for(int r=0; r<gridDimensionY; r++) {
					for(int c=0; c<gridDimensionX; c++) {
						if(isHide[c, r] == 1) routeLength++;
						
						if(!currentData[c, r].Equals(string.Empty)) {
							hideSize += int.Parse(currentData[c, r]);
							currentData[c, r] = string.Empty;
						}
					}
				}
				
				hideSize = gridDimensionX * gridDimensionY - hideSize;
				if(routeLength != hideSize) continue;
				
				if(quitProcess) break;

				// Ambiguity test. For each open cell's region, one region cell is hidden if
				// CanHide allows it. Then a hidden cell next to another region cell is opened,
				// provided its other three sides are hidden, in the region or off the grid. If the
				// hidden cells still form one walk of hideSize cells, the attempt is retried.
				// Every trial change to isHide is undone afterwards.
				isSolved = true;
				for(int r=0; r<gridDimensionY; r++) {
					for(int c=0; c<gridDimensionX; c++) {
						if(isHide[c, r] == -1) {
							orgPoint = new Point(c, r);
							routePath.Clear();
							routePath.Add(orgPoint);
							turnOver = 0;
							GetRoutePath(orgPoint, false);
							
							tempList.Clear();
							
							for(int k=0; k<routePath.Count; k++) {
								tempList.Add(routePath[k]);
							}
							
							for(int k=0; k<tempList.Count; k++) {
								int PointX = tempList[k].X;
								int PointY = tempList[k].Y;
								
								// currentData was emptied by the sum check, so CanHide's clue
								// tests find nothing and only its 2x2 tests apply here.
								if(CanHide(PointX, PointY)) {
									isHide[PointX, PointY] = 1;
									
									for(int i=0; i<tempList.Count; i++) {
										int hPointX = tempList[i].X;
										int hPointY = tempList[i].Y;

										if(PointX != hPointX || PointY != hPointY) {
											// Candidate below hPoint: the cell past it must be in
											// the region or off the grid. Each of its left and
											// right cells must be hidden, in the region or off the
											// grid.
											if(hPointY < gridDimensionY - 1 && isHide[hPointX, hPointY + 1] == 1) {
												if(hPointY == gridDimensionY - 2 || (hPointY < gridDimensionY - 2 && tempList.IndexOf(new Point(hPointX, hPointY + 2)) != -1)) {
													if(hPointX == 0 || (hPointX > 0 && (isHide[hPointX - 1, hPointY + 1] == 1 || tempList.IndexOf(new Point(hPointX - 1, hPointY + 1)) != -1))) {
														if(hPointX == gridDimensionX - 1 || (hPointX < gridDimensionX - 1 && (isHide[hPointX + 1, hPointY + 1] == 1 || tempList.IndexOf(new Point(hPointX + 1, hPointY + 1)) != -1))) {
															isHide[hPointX, hPointY + 1] = -1;
															routePath.Clear();
															routePath.Add(new Point(PointX, PointY));
															turnOver = 0;
															GetRoutePath(new Point(PointX, PointY), true);
															isHide[hPointX, hPointY + 1] = 1;
															
															// The walk starts from the newly hidden cell, so a
															// count of hideSize means the hidden total is
															// unchanged and every hidden cell is still reached.
															if(routePath.Count == hideSize) {
																isSolved = false;
																break;
															}
														}
													}
												}
											}
											
											// Same test for the hidden cell above hPoint.
											if(hPointY > 0 && isHide[hPointX, hPointY - 1] == 1) {
												if(hPointY == 1 || (hPointY > 1 && tempList.IndexOf(new Point(hPointX, hPointY - 2)) != -1)) {
													if(hPointX == 0 || (hPointX > 0 && (isHide[hPointX - 1, hPointY - 1] == 1 || tempList.IndexOf(new Point(hPointX - 1, hPointY - 1)) != -1))) {
														if(hPointX == gridDimensionX - 1 || (hPointX < gridDimensionX - 1 && (isHide[hPointX + 1, hPointY - 1] == 1 || tempList.IndexOf(new Point(hPointX + 1, hPointY - 1)) != -1))) {
															isHide[hPointX, hPointY - 1] = -1;
															routePath.Clear();
															routePath.Add(new Point(PointX, PointY));
															turnOver = 0;
															GetRoutePath(new Point(PointX, PointY), true);
															isHide[hPointX, hPointY - 1] = 1;
															
															if(routePath.Count == hideSize) {
																isSolved = false;
																break;
															}
														}
													}
												}
											}
											
											// Same test for the hidden cell to the right of
											// hPoint.
											if(hPointX < gridDimensionX - 1 && isHide[hPointX + 1, hPointY] == 1) {
												if(hPointX == gridDimensionX - 2 || (hPointX < gridDimensionX - 2 && tempList.IndexOf(new Point(hPointX + 2, hPointY)) != -1)) {
													if(hPointY == 0 || (hPointY > 0 && (isHide[hPointX + 1, hPointY - 1] == 1 || tempList.IndexOf(new Point(hPointX + 1, hPointY - 1)) != -1))) {
														if(hPointY == gridDimensionY - 1 || (hPointY < gridDimensionY - 1 && (isHide[hPointX + 1, hPointY + 1] == 1 || tempList.IndexOf(new Point(hPointX + 1, hPointY + 1)) != -1))) {
															isHide[hPointX + 1, hPointY] = -1;
															routePath.Clear();
															routePath.Add(new Point(PointX, PointY));
															turnOver = 0;
															GetRoutePath(new Point(PointX, PointY), true);
															isHide[hPointX + 1, hPointY] = 1;
															
															if(routePath.Count == hideSize) {
																isSolved = false;
																break;
															}
														}
													}
												}
											}
											
											// Same test for the hidden cell to the left of hPoint.
											if(hPointX > 0 && isHide[hPointX - 1, hPointY] == 1) {
												if(hPointX == 1 || (hPointX > 1 && tempList.IndexOf(new Point(hPointX - 2, hPointY)) != -1)) {
													if(hPointY == 0 || (hPointY > 0 && (isHide[hPointX - 1, hPointY - 1] == 1 || tempList.IndexOf(new Point(hPointX - 1, hPointY - 1)) != -1))) {
														if(hPointY == gridDimensionY - 1 || (hPointY < gridDimensionY - 1 && (isHide[hPointX - 1, hPointY + 1] == 1 || tempList.IndexOf(new Point(hPointX - 1, hPointY + 1)) != -1))) {
															isHide[hPointX - 1, hPointY] = -1;
															routePath.Clear();
															routePath.Add(new Point(PointX, PointY));
															turnOver = 0;
															GetRoutePath(new Point(PointX, PointY), true);
															isHide[hPointX - 1, hPointY] = 1;
															
															if(routePath.Count == hideSize) {
																isSolved = false;
																break;
															}
														}
													}
												}
											}
										}
									}
									
									// A break above only leaves the inner loop. This restore
									// therefore always runs, and a rejected attempt leaves the
									// trial cell open again.
									isHide[PointX, PointY] = -1;
									if(!isSolved) break;
								}
							}
							
							if(!isSolved) break;
						}
					}
					
					if(!isSolved) break;
				}
				
				if(!isSolved) continue;

				if(quitProcess) break;

				// 水平、垂直、点対称処理を行う
				switch(rand.Next(4)) {
					case 1:
						HorizontalFlip();
						break;
					case 2:
						VerticalFlip();
						break;
					case 3:
						HorizontalFlip();
						VerticalFlip();
						break;
					case 0:
					default:
						break;
				}

				// 数値配置箇所を数え、数値部を配置し数値格納用配列に格納する
				for(int r=0; r<gridDimensionY; r++) {
					for(int c=0; c<gridDimensionX; c++) {
						// countedPoint, emptied above, makes sure each open region gets exactly one
						// clue.
						if(isHide[c, r] != 1 && countedPoint.IndexOf(new Point(c, r)) == -1) {
							// The clue value is the full size of the open region found from (c,
							// r). SetNumericCell returns the cell that receives it.
							routePath.Clear();
							routePath.Add(new Point(c, r));
							turnOver = 0;
							GetRoutePath(new Point(c, r), false);
							
							Point numericPoint = SetNumericCell();
							currentData[numericPoint.X, numericPoint.Y] = routePath.Count.ToString();
							
							for(int i=0; i<routePath.Count; i++) {
								if(countedPoint.IndexOf(routePath[i]) == -1) countedPoint.Add(routePath[i]);
							}
						}
					}
				}
				
				// Only a layout accepted by IsAllSolved(0) ends the loop. Otherwise a new attempt
				// begins, and the reset at the top erases the placed clues.
				if(IsAllSolved(0)) break;
			}
			
			// 合成ブロック用配列初期化
			for(int r=0; r<gridDimensionY; r++) {
				for(int c=0; c<gridDimensionX; c++) {
					// Stores 1 for hidden cells and 0 for all others, whether isHide holds -1 or
					// 0.
					orgHide0[c, r] = isHide[c, r] == 1 ? 1: 0;
				}
			}

			// Control.Invoke runs the delegate on the thread that owns the form's handle and
			// blocks until the delegate returns.
			Invoke(followPlaceNumberDelegate);
		}
			
		/// <summary>
		/// Shows the generated grid and puts the form into its post-generation state. It fills the
		/// text boxes and records in orgData the first clue, in row-major order, whose value
		/// differs from the clues at its rotated positions. It then copies isHide into orgHide0 and
		/// orgHide00 and clears isHide and orgHide.
		/// </summary>
		void FollowPlaceNumberOnTable() {
			int n, cellValue;
			bool detected = false;

			for(int r=0; r<gridDimensionY; r++) {
				for(int c=0; c<gridDimensionX; c++) {
					// n is the row-major index into textBox; on a 6-wide grid, cell (2, 1) is 2 +
					// 1*6 = 8.
					n = c + r*gridDimensionX;
					
					// In placeMode 2, currentIndex ends on the last cell, which is then selected
					// near the end of the method.
					if(placeMode == 2) currentIndex = n;
					
					textBox[n].Text = currentData[c, r];
				
					if(!currentData[c, r].Equals(string.Empty)) {
						cellValue = int.Parse(currentData[c, r]);
						
						// Compares the clue with the cells at [gridDimensionY-1-r, c], [r,
						// gridDimensionX-1-c] and [gridDimensionX-1-c, gridDimensionY-1-r]. If
						// either of the first two falls outside the grid, the clue is passed over,
						// and all three must be empty or hold another value. On a 6x4 grid, the
						// clue at (2, 1) is compared with (2, 2), (1, 3) and (3, 2).
						if(!detected && gridDimensionY - 1 -r < gridDimensionX && c < gridDimensionY) {
							if(currentData[gridDimensionY - 1 - r, c].Equals(string.Empty) ||
							   (!currentData[gridDimensionY - 1 - r, c].Equals(string.Empty) && int.Parse(currentData[gridDimensionY - 1 - r, c]) != cellValue)) {
								if(r < gridDimensionX && gridDimensionX -1 - c < gridDimensionY) {
									if(currentData[r, gridDimensionX - 1 - c].Equals(string.Empty) ||
									   (!currentData[r, gridDimensionX - 1 - c].Equals(string.Empty) && int.Parse(currentData[r, gridDimensionX - 1 - c]) != cellValue)) {
										if(currentData[gridDimensionX - 1 - c, gridDimensionY - 1 -r].Equals(string.Empty) ||
										   (!currentData[gridDimensionX - 1 - c, gridDimensionY - 1 -r].Equals(string.Empty) && int.Parse(currentData[gridDimensionX - 1 - c, gridDimensionY - 1 -r]) != cellValue)) {
								
											orgData = new int[] {c, r, cellValue};
											detected = true;
										}
									}
								}
							}
						}
					}
					
					// In placeMode 2, hidden cells are coloured backColor1. Otherwise every cell
					// is transparent, so hidden cells look like the rest.
					if(placeMode == 2) {
						textBox[n].BackColor = (isHide[c, r] == 1) ? backColor1: Color.Transparent;
					}
					else {
						textBox[n].BackColor = Color.Transparent;
					}

					// orgHide0 and orgHide00 keep the layout as 1 for hidden and 0 otherwise.
					// isHide and orgHide are then reset to -1, so the grid starts with nothing
					// hidden.
					orgHide0[c, r] = orgHide00[c, r] = isHide[c, r];
					
					if(orgHide0[c, r] == -1) {
						orgHide0[c, r] = orgHide00[c, r] = 0;
					}
						
					orgHide[c, r] = isHide[c, r] = -1;
				}
			}

			// If currentThread is still running, it is aborted here and the cursor is set back to
			// the arrow.
			if(currentThread != null && currentThread.IsAlive) {
				currentThread.Abort();
				Cursor = Cursors.Arrow;
			}

			buttonEnabled.Clear();
			
			// Enabled button indices: in placeMode 2 they are 0 to 2, 6, 10 and 23 upward;
			// otherwise 0 to 5, 10 and 23 upward.
			for(int i=0; i<button.Length; i++) {
				if(placeMode == 2) {
					if(i < 3 || i == 6 || i == 10 || i > 22) buttonEnabled.Add(i);
				}
				else {
					if(i < 6 || i == 10 || i > 22) buttonEnabled.Add(i);
				}
			}
			
			EnableButtons();
			
			// The save item is only switched on here, when it is disabled and saveData is false.
			// An enabled item is left as it is.
			if(保存ToolStripMenuItem.Enabled == false) 保存ToolStripMenuItem.Enabled = !saveData;
			
			for(int i=0; i<toolStripButton.Length; i++) {
				// Every tool strip button except index 6 is enabled.
				toolStripButton[i].Enabled = (i != 6) ? true: false;
			}

			// placeMode 2 is kept for the check below, where it becomes 20. Any other mode becomes
			// 3.
			if(placeMode != 2) placeMode = 3;

			foreRotate = false;	backRotate = false; doubleRotate = false;
			
			// Clears cvData and zeroes cvMode and the undo, redo and cv counters, so no history
			// from before generation remains.
			cvData.Clear();
			cvMode = undoCount = redoCount = cvCount = 0;
			
			SetCurrentCell(); SelectTextBox(currentIndex, true);
			
			if(placeMode == 2) {
				placeMode = 20;
				SetStatusLabel(1, "「解答クリア」をクリックして、解答を始めて下さい");
			}
			else SetStatusLabel(1, "");
		}
		
		/// <summary>
		/// Builds a random hidden layout in isHide and expects the grid reset to -1 and currentData
		/// empty. Even rows choose one vertical pair at a time. Three repair passes then join
		/// hidden cells that touch only at a corner, handle border cells flagged by IsSeparated,
		/// and extend straight runs of hidden cells through open space. Only 1 means hidden; -1 and
		/// 0 both count as open.
		/// </summary>
		void SetInitialPattern() {
			for(int r=0; r<gridDimensionY; r++) {
				// Each even row r sets both (c, r) and (c, r + 1) through the switch below, so odd
				// rows are written only as the lower half of a pair. With an odd gridDimensionY,
				// the last row is even and is handled on its own.
				if(r % 2 == 0) {
					for(int c=0; c<gridDimensionX; c++) {
						int n = rand.Next(4); // 隠し・広がりの初期配置を決める
						
						if(r == 0) {
							if(c > 0) {
								// leftHidden asks for (c, r) to be hidden when its left neighbour
								// is. It is cancelled when any earlier cell in the row is hidden
								// together with the cell below it.
								bool leftHidden = false;
								
								if(isHide[c - 1, r] == 1) leftHidden = true;							// 左隣が隠し

								for(int i=c-1; i>=0; i--) {
									if(isHide[i, r] == 1 && isHide[i, r + 1] == 1) {
										leftHidden = false;
										break;
									}
								}
								
								// In the last column, rand.Next(3) gives 0, 1 or 2, which map to n
								// = 0, 2 or 3, so "upper only" is never drawn. If the pair to the
								// left is fully hidden, n is re-drawn as 1, 2 or 3 instead, which
								// rules out a fully hidden pair.
								if(c == gridDimensionX - 1) {
									if(leftHidden) {
										n = 0;
									}
									else {
										n = rand.Next(3); if(n != 0) n = n + 1;
										
										if(isHide[c - 1, r] == 1 && isHide[c - 1, r + 1] == 1) { // 左隣の下が隠し
											n = rand.Next(3) + 1;
										}
									}
								}
								else {
									if(leftHidden) {
										// Maps 2 to 0 and 3 to 1, so the upper cell is hidden.
										n = (n < 2) ? n: n - 2;
									}
									
									// With the lower-left cell hidden, n is re-drawn from 1 to 3,
									// so the pair is never fully hidden. This runs after the
									// leftHidden mapping and can undo it.
									if(isHide[c - 1, r + 1] == 1) {					// 左隣の下が隠し
										n = rand.Next(3) + 1;
									}
								}
							}
						}
						else if(r < gridDimensionY - 1) {	// 最終行を除き、上下の整合性をチェック
							if(c > 0) {
								// When the cell above is hidden, the upper cell is forced hidden.
								// The exception is when the left and upper-left cells are both
								// hidden, because hiding it would then close a 2x2 block.
								if(isHide[c, r-1] == 1) {						// 上が隠し
									if(isHide[c - 1, r] != 1 || isHide[c - 1, r - 1] != 1) {
										n = (n < 2) ? n: n - 2;
									}
								}

								// A hidden left neighbour re-draws n, which discards the
								// adjustment above. If the upper-left and upper cells are both
								// hidden, 0 becomes 2 and 1 becomes 3, so (c, r) stays open.
								// Otherwise a hidden lower-left cell rules out n = 0.
								if(isHide[c - 1, r] == 1) {						// 左が隠し
									n = rand.Next(4);
									
									if(isHide[c - 1, r - 1] == 1 && isHide[c, r - 1] == 1) {
										n = (n > 1) ? n: n + 2;
									}
									else {
										if(isHide[c - 1, r + 1] == 1) {
											n = rand.Next(3) + 1;
										}
									}
								}
							}
						}
						else if(r == gridDimensionY - 1) {	// 最終行は隠しか広がり
							// No branch here writes 1. The cell becomes -1 where a hidden cell
							// would finish a 2x2 block, or in column 0 when the cell above is
							// open; otherwise it is -1 or 0 at random.
							n = -1;
							
							if(c == 0) {
								if(isHide[c, r - 1] != 1) {
									isHide[c, r] = -1;
								}
							}
							else if(isHide[c - 1, r] == 1 && isHide[c, r - 1] == 1 && isHide[c - 1, r - 1] == 1) {
								isHide[c, r] = -1;
							}
							else {
								isHide[c, r] = (rand.Next(2) == 0) ? -1: 0;
							}
						}
						
						// n selects the pair: 0 hides both cells, 1 only the upper, 2 only the
						// lower and 3 neither. The value -1 matches no case, which keeps the
						// last-row branch from writing past the grid.
						switch(n) {
							case 0:
								isHide[c, r] = isHide[c, r + 1] = 1;
								break;
							case 1:
								isHide[c, r] = 1; isHide[c, r + 1] = -1;
								break;
							case 2:
								isHide[c, r] = -1; isHide[c, r + 1] = 1;
								break;
							case 3:
								isHide[c, r] = isHide[c, r + 1] = -1;
								break;
						}
					}
				}
			}

			// Joins hidden cells that touch only at a corner. If the lower-left or lower-right
			// diagonal is hidden and both cells between them are open, the side cell is hidden
			// when CanHide allows it; otherwise the cell below is tried.
			for(int r=0; r<gridDimensionY - 1; r++) {
				for(int c=0; c<gridDimensionX; c++) {
					if(isHide[c, r] == 1) {
						if(c > 0 && isHide[c - 1, r + 1] == 1 && isHide[c - 1, r] != 1 && isHide[c, r + 1] != 1) {
							if(CanHide(c - 1, r)) {
								isHide[c - 1, r] = 1;
							}
							else if(CanHide(c, r + 1)) {
								isHide[c, r + 1] = 1;
							}
						}
						else if(c < gridDimensionX - 1 && isHide[c + 1, r + 1] == 1 && isHide[c + 1, r] != 1 && isHide[c, r + 1] != 1) {
							if(CanHide(c + 1, r)) {
								isHide[c + 1, r] = 1;
							}
							else if(CanHide(c, r + 1)) {
								isHide[c, r + 1] = 1;
							}
						}
					}
				}
			}

			// r stays below gridDimensionY - 1, so the r >= gridDimensionY - 1 test never holds
			// and the bottom row is not scanned. For each open cell on the other borders,
			// IsSeparated is called with halfClosed set. When it returns true, the cell is hidden
			// if CanHide allows it; otherwise destPoint, a shared field, is tried.
			for(int r=0; r<gridDimensionY - 1; r++) {
				for(int c=0; c<gridDimensionX; c++) {
					if(r <= 0 || r >= gridDimensionY -1 || c <= 0 || c >= gridDimensionX -1) {
						if(isHide[c, r] != 1) {
							orgPoint = new Point(c, r);
							routePath.Clear();
							routePath.Add(orgPoint);
							halfClosed = true;
							turnOver = 0;
							
							if(IsSeparated(false, orgPoint, new Point(-1, -1))) {
								if(CanHide(orgPoint.X, orgPoint.Y)) {
									isHide[orgPoint.X, orgPoint.Y] = 1;
								}
								else if(CanHide(destPoint.X, destPoint.Y)) {
									isHide[destPoint.X, destPoint.Y] = 1;
								}
							}
						}
					}
				}
			}
			
			// Extends straight runs from each hidden cell downward, upward, rightward and
			// leftward. A run steps into the next cell only while the two side cells of its
			// current position, the next cell and that cell's two side cells are all open. It
			// therefore stops next to existing hidden cells or at the edge. Cells hidden here are
			// reached later by the same row-major scan and may extend further.
			for(int r=0; r<gridDimensionY - 1; r++) {
				for(int c=0; c<gridDimensionX; c++) {
					if(isHide[c, r] == 1) {
						if(r < gridDimensionY - 1 && c > 0 && c < gridDimensionX - 1) {
							for(int i=r; i<gridDimensionY - 1; i++) {
								if(isHide[c - 1, i] == 1 || isHide[c + 1, i] == 1 || isHide[c, i + 1] == 1 || isHide[c - 1, i + 1] == 1 || isHide[c + 1, i + 1] == 1) {
									break;
								}
								
								isHide[c, i + 1] = 1;
							}
						}
						
						if(r > 0 && c > 0 && c < gridDimensionX - 1) {
							for(int i=r; i>0; i--) {
								if(isHide[c - 1, i] == 1 || isHide[c + 1, i] == 1 || isHide[c, i - 1] == 1 || isHide[c - 1, i - 1] == 1 || isHide[c + 1, i - 1] == 1) {
									break;
								}
								
								isHide[c, i - 1] = 1;
							}
						}
						
						if(c < gridDimensionX - 1 && r > 0 && r < gridDimensionY - 1) {

							for(int i=c; i<gridDimensionX - 1; i++) {
								if(isHide[i, r - 1] == 1 || isHide[i, r + 1] == 1 || isHide[i + 1, r] == 1 || isHide[i + 1, r - 1] == 1 || isHide[i + 1, r + 1] == 1) {
									break;
								}
								
								isHide[i + 1, r] = 1;
							}
						}
						
						if(c > 0 && r > 0 && r < gridDimensionY - 1) {
							for(int i=c; i>0; i--) {
								if(isHide[i, r - 1] == 1 || isHide[i, r + 1] == 1 || isHide[i - 1, r] == 1 || isHide[i - 1, r - 1] == 1 || isHide[i - 1, r + 1] == 1) {
									break;
								}
								
								isHide[i - 1, r] = 1;
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Decides whether (col, row) may be hidden, judged against the clues in currentData and
		/// the hidden cells in isHide. A side neighbour showing "1" returns true at once. A
		/// numbered side neighbour whose HideLocked result matches its direction (1 left, 2 right,
		/// 3 above, 4 below) returns false. Completing a 2x2 square with three hidden, unnumbered
		/// cells also returns false; anything else returns true.
		/// </summary>
		private bool CanHide(int col, int row) {
			if((col > 0 && currentData[col - 1, row].Equals("1")) || (col < gridDimensionX - 1 && currentData[col + 1, row].Equals("1")) ||
			   (row > 0 && currentData[col, row - 1].Equals("1")) || (row < gridDimensionY - 1 && currentData[col, row + 1].Equals("1"))) {
				return true;
			}
			
			if(col > 0 && !currentData[col - 1, row].Equals(string.Empty) && HideLocked(col - 1, row) == 1) return false;
			if(col < gridDimensionX - 1 && !currentData[col + 1, row].Equals(string.Empty) && HideLocked(col + 1, row) == 2) return false;
			if(row > 0 && !currentData[col, row - 1].Equals(string.Empty) && HideLocked(col, row - 1) == 3) return false;
			if(row < gridDimensionY - 1 && !currentData[col, row + 1].Equals(string.Empty) && HideLocked(col, row + 1) == 4) return false;
			
			// For example, with (col-1, row), (col-1, row-1) and (col, row-1) all hidden and
			// blank, hiding (col, row) would fill a 2x2 square, so the first test returns false.
			if(row > 0) {
				if(col > 0 && currentData[col - 1, row].Equals(string.Empty) && currentData[col - 1, row - 1].Equals(string.Empty) && currentData[col, row - 1].Equals(string.Empty) &&
				   isHide[col - 1, row] == 1 && isHide[col - 1, row - 1] == 1 && isHide[col, row - 1] == 1) {
					return false;
				}
				
				if(col < gridDimensionX - 1 && currentData[col + 1, row].Equals(string.Empty) && currentData[col + 1, row - 1].Equals(string.Empty) && currentData[col, row - 1].Equals(string.Empty) &&
				   isHide[col + 1, row] == 1 && isHide[col + 1, row - 1] == 1 && isHide[col, row - 1] == 1) {
					return false;
				}
			}
			
			if(row < gridDimensionY - 1) {
				if(col > 0 && currentData[col - 1, row].Equals(string.Empty) && currentData[col - 1, row + 1].Equals(string.Empty) && currentData[col, row + 1].Equals(string.Empty) &&
				   isHide[col - 1, row] == 1 && isHide[col - 1, row + 1] == 1 && isHide[col, row + 1] == 1) {
					return false;
				}
				
				if(col < gridDimensionX - 1 && currentData[col + 1, row].Equals(string.Empty) && currentData[col + 1, row + 1].Equals(string.Empty) && currentData[col, row + 1].Equals(string.Empty) &&
				   isHide[col + 1, row] == 1 && isHide[col + 1, row + 1] == 1 && isHide[col, row + 1] == 1) {
					return false;
				}
			}
			
			return true;
		}
	}
}
