/*
 * Grid helpers for the form that read the shared currentData text grid, the isHide state grid and
 * the routePath list, all indexed [column,row] with Point.X as the column. Two methods list the
 * neighbours just outside routePath, and one tests whether a cell has any neighbour with text.
 * SizeInformation rebuilds routePath from a start cell through GetRoutePath and judges it against
 * a single numeric clue. The UnhideSizeInLine pair measures how far a run can extend along a row
 * or column.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Media;

namespace Canal {
  public partial class Form1 : Form {
    /// <summary>
    /// Adds each cell next to a route cell that is outside routePath and has isHide -1 as
    /// {col,row,code}. The code is 101 for the left neighbour, 102 for right, 103 for above and 104
    /// for below. A cell touching several route cells is added once per contact, so duplicates are
    /// possible.
    /// </summary>
    private List<int[]> CanalAroundIsland() {
      List<int[]> result = new List<int[]>();
      int lRow, lCol;
      for (int i = 0; i < routePath.Count; i++) {
        lCol = routePath[i].X;
        lRow = routePath[i].Y;
        // The bounds tests come first so the array reads stay in range. IndexOf compares Points by
        // value, so a new Point finds a matching route cell.
        if (lCol > 0 && isHide[lCol - 1, lRow] == -1 && routePath.IndexOf(new Point(lCol - 1, lRow)) == -1) {
          result.Add(new int[] { lCol - 1, lRow, 101 });
        }
        if (lCol < gridDimensionX - 1 && isHide[lCol + 1, lRow] == -1 && routePath.IndexOf(new Point(lCol + 1, lRow)) == -1) {
          result.Add(new int[] { lCol + 1, lRow, 102 });
        }
        if (lRow > 0 && isHide[lCol, lRow - 1] == -1 && routePath.IndexOf(new Point(lCol, lRow - 1)) == -1) {
          result.Add(new int[] { lCol, lRow - 1, 103 });
        }
        if (lRow < gridDimensionY - 1 && isHide[lCol, lRow + 1] == -1 && routePath.IndexOf(new Point(lCol, lRow + 1)) == -1) {
          result.Add(new int[] { lCol, lRow + 1, 104 });
        }
      }
      return result;
    }

    /// <summary>
    /// Uses the same neighbour walk as CanalAroundIsland but has no isHide filter and no direction
    /// code, so it yields {col,row} pairs, duplicates included.
    /// </summary>
    private List<int[]> CanalAroundIsland0() {
      List<int[]> result = new List<int[]>();
      int lRow, lCol;
      for (int i = 0; i < routePath.Count; i++) {
        lCol = routePath[i].X;
        lRow = routePath[i].Y;
        if (lCol > 0 && routePath.IndexOf(new Point(lCol - 1, lRow)) == -1) {
          result.Add(new int[] { lCol - 1, lRow });
        }
        if (lCol < gridDimensionX - 1 && routePath.IndexOf(new Point(lCol + 1, lRow)) == -1) {
          result.Add(new int[] { lCol + 1, lRow });
        }
        if (lRow > 0 && routePath.IndexOf(new Point(lCol, lRow - 1)) == -1) {
          result.Add(new int[] { lCol, lRow - 1 });
        }
        if (lRow < gridDimensionY - 1 && routePath.IndexOf(new Point(lCol, lRow + 1)) == -1) {
          result.Add(new int[] { lCol, lRow + 1 });
        }
      }
      return result;
    }

    /// <summary>
    /// Checks only the in-bounds orthogonal neighbours and ignores the cell's own text.
    /// </summary>
    private bool NumericOnNext(int col, int row) {
      bool state = false;
      if (col > 0 && !currentData[col - 1, row].Equals(string.Empty)) {
        state = true;
      }
      if (col < gridDimensionX - 1 && !currentData[col + 1, row].Equals(string.Empty)) {
        state = true;
      }
      if (row > 0 && !currentData[col, row - 1].Equals(string.Empty)) {
        state = true;
      }
      if (row < gridDimensionY - 1 && !currentData[col, row + 1].Equals(string.Empty)) {
        state = true;
      }
      return state;
    }

    /// <summary>
    /// Clears and reseeds routePath and resets turnOver, so the caller's route is replaced and the
    /// new one is left in place.
    /// </summary>
    private bool SizeInformation(int col, int row) {
      bool result = false;
      routePath.Clear();
      routePath.Add(new Point(col, row));
      turnOver = 0;
      GetRoutePath(new Point(col, row), false);
      List<Point> tmp = new List<Point>();
      for (int i = 0; i < routePath.Count; i++) {
        if (!currentData[routePath[i].X, routePath[i].Y].Equals(string.Empty)) {
          tmp.Add(routePath[i]);
        }
      }
      // With exactly one text cell on the route, the result is true only while the route is
      // shorter than the parsed clue. A clue of 4 gives true for 3 cells and false for 4. Zero or
      // several text cells give true, and non-numeric text makes int.Parse throw.
      if (tmp.Count == 1) {
        if (routePath.Count < int.Parse(currentData[tmp[0].X, tmp[0].Y]))
          result = true;
      } else {
        result = true;
      }
      return result;
    }

    /// <summary>
    /// Counts cells from col rightward when mode is 1, otherwise leftward, and the start cell
    /// counts too. The count stops at value, at a cell with isHide 1, or at a cell whose next cell
    /// holds text. On the first or last row it also stops where the inward neighbour of this cell
    /// or the next cell holds text or has isHide 0. For example, value 3 from col 2 with no stops
    /// counts cells 2, 3 and 4 and returns 3.
    /// </summary>
    private int UnhideSizeInLineX(int mode, int col, int row, int value) {
      int result = 0;
      if (mode == 1) {
        for (int i = col; i < gridDimensionX; i++) {
          if (result >= value || isHide[i, row] == 1 || (i != gridDimensionX - 1 && (i >= gridDimensionX - 1 || !currentData[i + 1, row].Equals(string.Empty))) || (row == 0 && (!currentData[i, row + 1].Equals(string.Empty) || isHide[i, row + 1] == 0 || (i <= gridDimensionX - 2 && (!currentData[i + 1, row + 1].Equals(string.Empty) || isHide[i + 1, row + 1] == 0)))) || (row == gridDimensionY - 1 && (!currentData[i, row - 1].Equals(string.Empty) || isHide[i, row - 1] == 0 || (i <= gridDimensionX - 2 && (!currentData[i + 1, row - 1].Equals(string.Empty) || isHide[i + 1, row - 1] == 0))))) {
            break;
          } else {
            result++;
          }
        }
      } else {
        for (int i = col; i >= 0; i--) {
          if (result >= value || isHide[i, row] == 1 || (i != 0 && (i <= 0 || !currentData[i - 1, row].Equals(string.Empty))) || (row == 0 && (!currentData[i, row + 1].Equals(string.Empty) || isHide[i, row + 1] == 0 || (i >= 1 && (!currentData[i - 1, row + 1].Equals(string.Empty) || isHide[i - 1, row + 1] == 0)))) || (row == gridDimensionY - 1 && (!currentData[i, row - 1].Equals(string.Empty) || isHide[i, row - 1] == 0 || (i >= 1 && (!currentData[i - 1, row - 1].Equals(string.Empty) || isHide[i - 1, row - 1] == 0))))) {
            break;
          } else {
            result++;
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Works like UnhideSizeInLineX down or up a column, where the first and last columns check
    /// their side neighbour.
    /// </summary>
    private int UnhideSizeInLineY(int mode, int col, int row, int value) {
      int result = 0;
      if (mode == 1) {
        for (int i = row; i < gridDimensionY; i++) {
          if (result >= value || isHide[col, i] == 1 || (i != gridDimensionY - 1 && (i >= gridDimensionY - 1 || !currentData[col, i + 1].Equals(string.Empty))) || (col == 0 && (!currentData[col + 1, i].Equals(string.Empty) || isHide[col + 1, i] == 0 || (i <= gridDimensionY - 2 && (!currentData[col + 1, i + 1].Equals(string.Empty) || isHide[col + 1, i + 1] == 0)))) || (col == gridDimensionX - 1 && (!currentData[col - 1, i].Equals(string.Empty) || isHide[col - 1, i] == 0 || (i <= gridDimensionY - 2 && (!currentData[col - 1, i + 1].Equals(string.Empty) || isHide[col - 1, i + 1] == 0))))) {
            break;
          } else {
            result++;
          }
        }
      } else {
        for (int i = row; i >= 0; i--) {
          if (result >= value || isHide[col, i] == 1 || (i != 0 && (i <= 0 || !currentData[col, i - 1].Equals(string.Empty))) || (col == 0 && (!currentData[col + 1, i].Equals(string.Empty) || isHide[col + 1, i] == 0 || (i >= 1 && (!currentData[col + 1, i - 1].Equals(string.Empty) || isHide[col + 1, i - 1] == 0)))) || (col == gridDimensionX - 1 && (!currentData[col - 1, i].Equals(string.Empty) || isHide[col - 1, i] == 0 || (i >= 1 && (!currentData[col - 1, i - 1].Equals(string.Empty) || isHide[col - 1, i - 1] == 0))))) {
            break;
          } else {
            result++;
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Matches only the first two entries of each array, so the direction code is ignored; an empty
    /// list gives false.
    /// </summary>
    private bool IsExist(List<int[]> list, int col, int row) {
      bool result = false;
      for (int i = 0; i < list.Count; i++) {
        if (list[i][0] == col && list[i][1] == row) {
          result = true;
          break;
        }
      }
      return result;
    }
  }
}
