/*
 * This part of the form stops running work, moves the table cursor, drives the elapsed-time timer,
 * sets which buttons are enabled, shows status text, loads and saves puzzle data, and handles page
 * setup and printing. QuitProcess aborts the worker thread, then either asks to save before exit
 * or rolls the grid back according to placeMode, and finally rebuilds the buttonEnabled list that
 * EnableButtons applies. timer1_Tick updates the clock every fourth tick and, in placeMode 0,
 * starts a new PlaceNumberOnTable thread whenever none is alive. ImportData and ExportData share
 * one layout: a header with the grid size, a "Dat1:" line of cell texts and a "Dat2:" line of hide
 * states, encoded in Shift_JIS and gzip-compressed, with saveData recording whether the current
 * puzzle is saved. OnPrint builds a PrintDocument whose PrintCanvas handler draws the canvas at
 * the stored margins.
 */
namespace Canal
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.Drawing.Printing;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;

    /*
     * vertical or horizontal stream puzzle generator&solver.
     */
    public partial class Form1 : Form
    {
        #region	終了処理

        /*
         * 終了処理
         */
        private bool QuitProcess(bool exit)
        {
            // The worker thread is aborted before any grid state is reset, so a still-running
            // placement does not keep writing into the arrays that are cleared below.
            if (currentThread != null && currentThread.IsAlive)
            {
                currentThread.Abort();
            }
            quitProcess = true;
            if (isNext)
            {
                isNext = false;
            }

            //	マウスカーソル.
            Cursor = Cursors.Arrow;

            // On exit the method only stops the timer and, for unsaved data outside placeMode 0
            // and 2, offers to save. The returned flag stays true unless saving failed or the user
            // cancelled.
            if (exit)
            {
                //　タイマー停止.
                EnableTimer1(false);
                if (placeMode != 0 && placeMode != 2 && !saveData)
                {
                    // ConfirmSaveData(0) maps Yes to 0, No to 1 and Cancel to 2. A No leaves exit
                    // true, so the unsaved puzzle is dropped.
                    int answer = ConfirmSaveData(0);
                    if (answer == 0)
                    {
                        if (!ExportData())
                        {
                            exit = false;
                        }
                    }
                    else if (answer == 2)
                    {
                        exit = false;
                    }
                }
            }
            else
            {
                //　前の設定に戻す.
                if (placeMode == 0 || placeMode == 2)
                {
                    for (int j = 0; j < gridDimensionY; j++)
                    {
                        for (int i = 0; i < gridDimensionX; i++)
                        {
                            currentData[i, j] = string.Empty;
                            isHide[i, j] = (orgHide[i, j] = -1);
                        }
                    }
                    if (placeMode == 0)
                    {
                        ClearTableModification();
                    }
                    saveData = true;
                }
                else
                {
                    //　追加したデータをクリアする.
                    cvData.RemoveRange(cCount, cvData.Count - cCount);
                    cvCount = oCount;
                    undoCount = cvData.Count;

                    // In placeMode 3 the rotation flags are cleared, the base dimensions are
                    // restored, and the arrays are reallocated at maxDim. They are then rebuilt
                    // from the text boxes: a transparent box gives -1, a box in lineColor gives 0,
                    // and any other color gives 1.
                    if (placeMode == 3)
                    {
                        foreRotate = (backRotate = (doubleRotate = false));
                        gridDimensionX = gridDimensionX0;
                        gridDimensionY = gridDimensionY0;
                        isHide = new int[maxDim, maxDim];
                        orgHide = new int[maxDim, maxDim];
                        currentData = new string[maxDim, maxDim];
                        for (int j = 0; j < gridDimensionY; j++)
                        {
                            for (int i = 0; i < gridDimensionX; i++)
                            {
                                // Text boxes are indexed row-major as i + j * gridDimensionX. For
                                // example, in a grid 5 wide, cell (2,3) is textBox[17].
                                if (textBox[i + j * gridDimensionX].BackColor.Equals(Color.Transparent))
                                {
                                    isHide[i, j] = (orgHide[i, j] = -1);
                                }
                                else if (textBox[i + j * gridDimensionX].BackColor.Equals(lineColor))
                                {
                                    isHide[i, j] = (orgHide[i, j] = 0);
                                }
                                else
                                {
                                    isHide[i, j] = (orgHide[i, j] = 1);
                                }
                                currentData[i, j] = textBox[i + j * gridDimensionX].Text;
                            }
                        }
                    }
                    else
                    {
                        // In the other modes, orgHide is copied element for element over isHide,
                        // which restores the hide states saved before the aborted step.
                        Array.Copy(orgHide, isHide, orgHide.Length);
                    }
                }
                EnableTimer1(false);
                SetStatusLabel(1, "");
                buttonEnabled.Clear();
                // Buttons 0 to 2 and button 10 are always enabled. Buttons 4 and 5 are enabled
                // unless placeMode is 0 or 2. Buttons 6 to 8 are tested only in placeMode 3:
                // button 6 when any box is not transparent, button 7 when undoCount is above zero,
                // and button 8 unless undoCount equals cvData.Count. placeMode is still 1 or 4 at
                // this point in those modes, so buttons 6 to 8 stay disabled there.
                for (int i = 0; i < button.Length; i++)
                {
                    if ((i == 4 || i == 5) && placeMode != 0 && placeMode != 2
                        || i >= 6 && i <= 8 && placeMode == 3
                        && (i == 6 && !textBox.All(c => c.BackColor.Equals(Color.Transparent))
                        || i == 7 && undoCount > 0
                        || i == 8 && !(undoCount >= 0 && undoCount == cvData.Count))
                        || i < 3 || i == 10)
                    {
                        buttonEnabled.Add(i);
                    }
                }
                EnableButtons();
                保存ToolStripMenuItem.Enabled = !saveData;
                // toolStripButton 1 follows the save menu item and is enabled only while data is
                // unsaved. Button 6 is disabled, and every other tool button is enabled.
                for (int i = 0; i < toolStripButton.Length; i++)
                {
                    if (i == 1)
                    {
                        toolStripButton[i].Enabled = !saveData;
                    }
                    else if (i == 6)
                    {
                        toolStripButton[i].Enabled = false;
                    }
                    else
                    {
                        toolStripButton[i].Enabled = true;
                    }
                }
                // Modes 1 and 4 fall back to 3 only after the buttons have been set. As a result,
                // SetCurrentCell below searches with the placeMode 3 rule.
                if (placeMode == 1 || placeMode == 4)
                {
                    placeMode = 3;
                }
                SetCurrentCell();
                SelectTextBox(currentIndex, true);
                SetStatusLabel(1, "スレッドを中止しました");
                SetStatusLabel(2, "");
            }

            return exit;
        }
        #endregion

        #region	テーブルの現在位置を再表示

        /*
         * テーブルの現在位置を再表示
         */
        private void SetCurrentCell()
        {
            // The grid is scanned row-major for the first free cell: in placeMode 3 this is a cell
            // whose isHide is -1, and otherwise a cell whose currentData is empty. If no cell
            // matches, index 0 is used. If an exception is swallowed, currentIndex can remain -1,
            // and SelectTextBox then does nothing.
            try
            {
                currentIndex = -1;
                bool found = false;
                for (int j = 0; j < gridDimensionY; j++)
                {
                    for (int i = 0; i < gridDimensionX; i++)
                    {
                        if (placeMode == 3)
                        {
                            if (isHide[i, j] == -1)
                            {
                                currentIndex = i + j * gridDimensionX;
                                found = true;
                            }
                        }
                        else if (currentData[i, j].Equals(string.Empty))
                        {
                            currentIndex = i + j * gridDimensionX;
                            found = true;
                        }
                        // The found flag is checked in both loops so that the first match in
                        // row-major order wins and the scan stops there.
                        if (found)
                        {
                            break;
                        }
                    }
                    if (found)
                    {
                        break;
                    }
                }
                if (currentIndex == -1)
                {
                    currentIndex = 0;
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region	選択したテーブルを明暗表示

        /*
         * 選択したテーブルを明暗表示
         */
        private void SelectTextBox(int index, bool selected)
        {
            // A negative index, such as the -1 that SetCurrentCell can leave behind, is ignored.
            if (index < 0)
            {
                return;
            }
            if (selected)
            {
                // The highlight color is set and cleared only in placeMode 1. In other modes,
                // selecting only focuses the box and records currentIndex.
                if (placeMode == 1)
                {
                    textBox[index].BackColor = highlightColor;
                }
                textBox[index].Focus();
                currentIndex = index;
            }
            else
            {
                if (placeMode == 1)
                {
                    textBox[index].BackColor = Color.Transparent;
                }
            }
        }
        #endregion

        #region	タイマー処理

        /*
         * タイマー処理
         */
        private void timer1_Tick(object sender, EventArgs e)
        {
            // timeCount1 drives the clock, with four ticks counting as one second. timeCount2
            // drives the solving cutoff. Both are zeroed together by EnableTimer1(true).
            timeCount1++;
            timeCount2++;

            if (timeCount1 % 4 == 0)
            {
                int[] time = new int[3];
                // Example: timeCount1 = 14884 gives 3721 seconds, which is 1 second, 62 % 60 = 2
                // minutes and 1 hour, so the label shows "01:02:01".
                time[0] = (timeCount1 / 4) % 60;
                time[1] = (timeCount1 / 4 / 60) % 60;
                time[2] = timeCount1 / 4 / 60 / 60;
                string[] timeText = new string[4];
                for (int i = 0; i < 3; i++)
                {
                    // Values below 10 get a leading zero. Hours are never wrapped, so they can
                    // grow past two digits.
                    timeText[i] = ((time[i] < 10) ? ("0" + time[i]) : time[i].ToString());
                }
                timeText[3] = string.Format("{0}:{1}:{2}", timeText[2], timeText[1], timeText[0]);
                SetStatusLabel(2, timeText[3]);
            }
            if (placeMode == 0 || placeMode == 2)
            {
                // The "creating puzzle" message is shown once per timer start, on the second tick.
                if (timeCount1 == 2)
                {
                    SetStatusLabel(1, "パズル作成中...");
                }
                // In placeMode 0, every fourth tick with no live worker resets the table and
                // starts a new PlaceNumberOnTable thread, so generation keeps retrying until the
                // mode changes.
                if (placeMode == 0
                    && timeCount1 % 4 == 0 && (currentThread == null || !currentThread.IsAlive))
                {
                    ResetNumberTable();
                    currentThread = new Thread(PlaceNumberOnTable);
                    currentThread.Start();
                }
            }
            else if (placeMode == 3)
            {
                // In placeMode 3, skipNext is set once timeCount2 reaches 40 without addSolve, or
                // passes 100 with addSolve. It stays set until EnableTimer1(true) clears it.
                if (
                    !addSolve && timeCount2 >= 40 ||
                    addSolve && timeCount2 > 100)
                {
                    skipNext = true;
                }
            }
        }

        /// <summary>
        /// Enables the buttons with an index below limit, plus button 10; all others are disabled.
        /// </summary>
        public void ButtonStatus(int limit)
        {
            // Example: a limit of 3 enables buttons 0, 1, 2 and 10.
            buttonEnabled.Clear();
            for (int i = 0; i < button.Length; i++)
            {
                if (i < limit || i == 10)
                {
                    buttonEnabled.Add(i);
                }
            }
            EnableButtons();
        }

        private void EnableTimer1(bool action)
        {
            if (action)
            {
                // Both counters are zeroed on every enable, even if the timer is already running,
                // and skipNext, which timeCount2 sets while solving, goes with them.
                timeCount2 = (timeCount1 = 0);
                skipNext = false;
                SetStatusLabel(2, "00:00:00");
                // Enabling a timer that is already running only resets the counters and the clock
                // label. Passing false stops the timer if it is running.
                if (!timer1.Enabled)
                {
                    timer1.Enabled = true;
                    return;
                }
            }
            else if (timer1.Enabled)
            {
                timer1.Enabled = false;
            }
        }
        #endregion

        #region	ボタンの使用可/不可の処理

        /*
         * ボタンの使用可/不可の処理
         */
        private void EnableButton(int index, bool enable)
        {
            button[index].Enabled = enable;
        }

        /// <summary>
        /// Each button is enabled exactly when its index is in buttonEnabled. Focus then goes to
        /// button 4 if it is enabled, otherwise to button 6 if that is enabled.
        /// </summary>
        private void EnableButtons()
        {
            for (int i = 0; i < button.Length; i++)
            {
                if (buttonEnabled.IndexOf(i) != -1)
                {
                    EnableButton(i, true);
                }
                else
                {
                    EnableButton(i, false);
                }
            }
            if (button[4].Enabled)
            {
                button[4].Focus();
                return;
            }
            if (button[6].Enabled)
            {
                button[6].Focus();
            }
        }
        #endregion

        #region	ステータスラベルの表示

        /*
         * ステータスラベルの表示
         */
        private void SetStatusLabel(int flags, string str)
        {
            // A flags value of 1 writes to the message label. Any other value writes to the second
            // label, which the timer uses for the elapsed time.
            if (flags == 1)
            {
                toolStripStatusLabel1.Text = str;
                return;
            }
            toolStripStatusLabel2.Text = str;
        }
        #endregion

        #region	メッセージ表示
        private void ShowMessageBox(string str)
        {
            MessageBox.Show(str);
        }
        #endregion

        #region	データファイルからデータ読込
        /*
         * データファイルからデータ読込
         */
        private void ImportData()
        {
            // For unsaved data, choosing Yes saves first, and the import stops if that save fails.
            // Cancel stops the import, and No continues without saving.
            if (!saveData)
            {
                int answer = ConfirmSaveData(0);
                if (answer == 0 && !ExportData())
                {
                    return;
                }
                if (answer == 2)
                {
                    return;
                }
            }
            OpenFileDialog openFileDialog = new OpenFileDialog
            {
                Title = "データ読込",
                FileName = "",
                Filter = "dat ファイル (*.dat)|*.dat|すべてのファイル (*.*)|*.*",
                InitialDirectory = currentDirectory
            };
            string fileName;
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                fileName = openFileDialog.FileName;
            }
            else
            {
                fileName = string.Empty;
            }
            // A cancelled dialog leaves the file name empty, so nothing is loaded.
            if (fileName.Equals(string.Empty))
            {
                return;
            }
            // currentDirectory is updated before the file is read, so later dialogs open there
            // even if the read fails.
            currentDirectory = Path.GetDirectoryName(fileName);
            try
            {
                bool stop = false;
                List<string> dataLines = new List<string>();

                Encoding encoding = Encoding.GetEncoding("Shift_JIS");

                FileStream fs = new FileStream(
                    fileName,
                    FileMode.Open,
                    FileAccess.Read,    //　読み取りアクセス.
                    FileShare.Read);    //　読み取りアクセスを許可.
                // The whole file is read with one Read call. A short read only shows a status
                // message and leaves the puzzle unchanged.
                byte[] fileBytes = new byte[fs.Length];
                int readCount = fs.Read(fileBytes, 0, fileBytes.Length);
                fs.Close();
                if (readCount != fileBytes.Length)
                {
                    SetStatusLabel(1, "読み込みに失敗しました");
                }
                else
                {
                    ClearTableModification();
                    MemoryStream input = new MemoryStream(fileBytes);
                    // The gzip stream is read one byte at a time into a list and then copied into
                    // an array. An empty stream yields an empty array.
                    GZipStream decomp = new GZipStream(input, CompressionMode.Decompress);
                    List<int> bytes = new List<int>();
                    int b = decomp.ReadByte();
                    if (b >= 0)
                    {
                        bytes.Add(b);
                    }
                    while (true)
                    {
                        b = decomp.ReadByte();
                        if (b < 0)
                        {
                            break;
                        }
                        bytes.Add(b);
                    }
                    byte[] decompressed = new byte[bytes.Count];
                    for (int i = 0; i < bytes.Count; i++)
                    {
                        decompressed.SetValue((byte)bytes[i], i);
                    }
                    decomp.Close();
                    input.Close();

                    // The text is decoded as Shift_JIS, matching ExportData, trimmed and split on
                    // '\n'. The first line must begin with the "#MakeCanal Data" header.
                    string text = encoding.GetString(decompressed);
                    text = text.Trim();

                    string[] lines = text.Split('\n');
                    string line = lines[0];
                    if (line.IndexOf("#MakeCanal Data") == 0)
                    {
                        // The size is the text between the first '(' and the first ')', split on
                        // 'x'. For example, "#MakeCanal Data(7x5)#" gives 7 by 5. A size different
                        // from the base dimensions resizes the grid while the canvas is hidden.
                        string[] size = line.Substring(line.IndexOf('(') + 1,
                                                line.IndexOf(')') - line.IndexOf('(') - 1).Split('x');
                        int gridSizeX = int.Parse(size[0]);
                        int gridSizeY = int.Parse(size[1]);
                        if (gridSizeX != gridDimensionX0 || gridSizeY != gridDimensionY0)
                        {
                            canvas.Visible = false;
                            ResizeGridDimension(gridSizeX, gridSizeY);
                        }
                        for (int j = 1; j < lines.Length; j++)
                        {
                            dataLines.Add(lines[j]);
                        }
                    }
                    else
                    {
                        stop = true;
                        MessageBox.Show("データを読み込めません");
                    }
                    if (!stop)
                    {
                        // When the header is valid, the table is reset and the canvas is redrawn
                        // into a new bitmap. The previous image is disposed before the new one
                        // replaces it.
                        ResetNumberTable();
                        ClearTableModification();
                        Bitmap bitmap = new Bitmap(canvas.Width, canvas.Height);
                        gr = Graphics.FromImage(bitmap);
                        gr.Clear(Color.Transparent);
                        DrawCanvas1(gr, PointF.Empty);
                        canvas.Image?.Dispose();
                        canvas.Image = bitmap;
                        lastFile = fileName;
                        List<string[]> data = new List<string[]>();
                        for (int j = 0; j < dataLines.Count; j++)
                        {
                            // Only the first five lines after the header are parsed.
                            if (j > 4)
                            {
                                break;
                            }
                            // Substring(5) strips the five-character "Dat1:" or "Dat2:" prefix
                            // that ExportData writes, and the rest is split on commas.
                            data.Add(dataLines[j].Substring(5).Split(','));
                        }
                        // Cell texts are placed row-major: entry j goes to column j %
                        // gridDimensionX and row j / gridDimensionX. For example, with width 7, j
                        // = 10 goes to (3,1). currentIndex ends on the last cell filled.
                        placeMode = 4;
                        cvMode = 1;
                        for (int j = 0; j < data[0].Length; j++)
                        {
                            currentIndex = j;
                            currentData[j % gridDimensionX, j / gridDimensionX] = data[0][j];
                            textBox[j].Text = data[0][j];
                        }
                        // Hide states are read only when there are exactly two data lines. They go
                        // into orgHide0 and orgHide00, not into isHide or orgHide.
                        if (data.Count == 2)
                        {
                            for (int j = 0; j < data[1].Length; j++)
                            {
                                int column = j % gridDimensionX;
                                int row = j / gridDimensionX;
                                orgHide0[column, row] = (orgHide00[column, row] = int.Parse(data[1][j]));
                            }
                        }
                        data.Clear();
                        hideSize = 0;
                        for (int j = 0; j < gridDimensionY; j++)
                        {
                            for (int i = 0; i < gridDimensionX; i++)
                            {
                                if (!currentData[i, j].Equals(string.Empty))
                                {
                                    // A cell text that is not an integer makes int.Parse throw,
                                    // and the whole import goes to the catch block.
                                    int value = int.Parse(currentData[i, j]);
                                    hideSize += value;
                                    // Look for the first numbered cell, in row-major order, whose
                                    // value is not repeated at any of its three matching
                                    // positions: a quarter turn either way and a half turn. The
                                    // bounds tests keep those positions inside non-square grids.
                                    // The cell's column, row and value go to orgData, and setting
                                    // stop ends the search.
                                    if (!stop && gridDimensionY - 1 - j < gridDimensionX && i < gridDimensionY)
                                    {
                                        // For cell (i,j) the positions tested are (Y-1-j, i), (j,
                                        // X-1-i) and (X-1-i, Y-1-j). For example, in a 5x5 grid,
                                        // cell (1,0) is compared with (4,1), (0,3) and (3,4). An
                                        // empty position counts as a different value.
                                        if (currentData[gridDimensionY - 1 - j, i].Equals(string.Empty) ||
                                            !currentData[gridDimensionY - 1 - j, i].Equals(string.Empty) &&
                                            int.Parse(currentData[gridDimensionY - 1 - j, i]) != value)
                                        {
                                            if (j < gridDimensionX && gridDimensionX - 1 - i < gridDimensionY)
                                            {
                                                if (currentData[j, gridDimensionX - 1 - i].Equals(string.Empty) ||
                                                    !currentData[j, gridDimensionX - 1 - i].Equals(string.Empty) &&
                                                    int.Parse(currentData[j, gridDimensionX - 1 - i]) != value)
                                                {
                                                    // The half-turn position needs no bounds test,
                                                    // because it always stays inside the grid whatever
                                                    // its shape.
                                                    if (currentData[gridDimensionX - 1 - i, gridDimensionY - 1 - j].Equals(string.Empty) ||
                                                        !currentData[gridDimensionX - 1 - i, gridDimensionY - 1 - j].Equals(string.Empty) &&
                                                        int.Parse(currentData[gridDimensionX - 1 - i, gridDimensionY - 1 - j]) != value)
                                                    {
                                                        // If no cell qualifies, orgData keeps whatever value
                                                        // it had before.
                                                        orgData = new int[]
                                                        {
                                                            i,
                                                            j,
                                                            value
                                                        };
                                                        stop = true;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // hideSize is the number of cells minus the sum of all clue values. For
                        // example, a 5x5 grid whose clues are 3 and 4 gives 25 - 7 = 18.
                        hideSize = gridDimensionX * gridDimensionY - hideSize;
                        SetStatusLabel(2, "");
                        // The loaded puzzle counts as saved. The undo history is emptied and all
                        // counters are zeroed, and cCount and oCount record this zero point for
                        // QuitProcess to roll back to.
                        saveData = true;
                        autoMake = true;
                        cvData.Clear();
                        // The chained assignment zeros cvCount, redoCount, undoCount and cvMode.
                        // cvMode was set to 1 only while the cells were being filled.
                        cvMode = (undoCount = (redoCount = (cvCount = 0)));
                        cCount = cvData.Count;
                        oCount = cvCount;
                        // Only button 9 is enabled. Tool buttons 0 to 5 are disabled and those
                        // from index 6 up are enabled, before FollowInputData runs.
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
                        FollowInputData();
                    }
                    dataLines.Clear();
                }
            }
            catch (Exception ex)
            {
                // Any failure during loading shows the exception message. Buttons 0 to 2 and 10
                // are enabled and all others disabled, placeMode becomes -1, and the canvas is
                // redrawn into a new bitmap.
                MessageBox.Show(ex.Message);
                for (int j = 0; j < button.Length; j++)
                {
                    if (j < 3 || j == 10)
                    {
                        button[j].Enabled = true;
                    }
                    else
                    {
                        button[j].Enabled = false;
                    }
                }
                placeMode = -1;
                Bitmap bitmap = new Bitmap(canvas.Width, canvas.Height);
                gr = Graphics.FromImage(bitmap);
                gr.Clear(Color.Transparent);
                DrawCanvas1(gr, PointF.Empty);
                canvas.Image?.Dispose();
                canvas.Image = bitmap;
            }
            openFileDialog.Dispose();
        }
        #endregion

        #region	確認メッセージ

        /*
         * 確認メッセージ
         */
        public int ConfirmSaveData(int flags)
        {
            DialogResult dialogResult;
            // A flags value of 0 asks a Yes/No/Cancel save question, mapped to 0, 1 and 2. Any
            // other value asks an OK/Cancel discard question, mapped to 0 and 1, using a wording
            // chosen by whether placeMode is 1.
            if (flags == 0)
            {
                dialogResult = MessageBox.Show(this, "現在のパズルは破棄されます\nデータを保存しますか？", "データ保存", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (dialogResult.Equals(DialogResult.Yes))
                {
                    return 0;
                }
                if (dialogResult.Equals(DialogResult.No))
                {
                    return 1;
                }
                return 2;
            }
            string text;
            if (placeMode == 1)
            {
                text = "入力";
            }
            else
            {
                text = "パターン";
            }
            dialogResult = MessageBox.Show(string.Format("現在のパズルは破棄されます。よろしいですか？\n{0}出題を実行しない場合は「キャンセル」をクリックしてください", text),
                "現パズルの破棄", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
            if (dialogResult.Equals(DialogResult.OK))
            {
                return 0;
            }

            return 1;
        }
        #endregion

        #region	ファイルにデータ保存
        /*
         * ファイルにデータ保存.
         */
        public bool ExportData()
        {
            // The dialog starts with the file name of the last loaded or saved file.
            // CreateDirectory makes sure the starting folder exists and does nothing if it already
            // does.
            SaveFileDialog saveFileDialog = new SaveFileDialog
            {
                CreatePrompt = true,
                OverwritePrompt = true,
                Title = "データ保存",
                Filter = "dat ファイル (*.dat)|*.dat|すべてのファイル (*.*)|*.*",
                AddExtension = true,
                FileName = Path.GetFileName(lastFile)
            };
            Directory.CreateDirectory(currentDirectory);
            saveFileDialog.InitialDirectory = currentDirectory;
            string fileName;
            if (saveFileDialog.ShowDialog().Equals(DialogResult.OK))
            {
                fileName = saveFileDialog.FileName;
            }
            else
            {
                fileName = string.Empty;
            }
            // Returns false when no file name was chosen or the file could not be written.
            bool result;
            if (fileName.Equals(string.Empty))
            {
                result = false;
            }
            else
            {
                currentDirectory = Path.GetDirectoryName(fileName);
                Encoding encoding = Encoding.GetEncoding("Shift_JIS");
                try
                {
                    // Layout example: a 2x1 grid with texts "3" and "" and states 0 and -1 gives
                    // the header line, then "Dat1:3,", a newline, and "Dat2:0,-1" with no trailing
                    // newline. ImportData reads this form back.
                    string text = string.Format("#MakeCanal Data({0}x{1})#\n", gridDimensionX0, gridDimensionY0);
                    FileStream fileStream = new FileStream(fileName, FileMode.Create);
                    GZipStream gZipStream = new GZipStream(fileStream, CompressionMode.Compress);
                    try
                    {
                        try
                        {
                            string clues = "Dat1:";
                            string states = "Dat2:";
                            // The loops use the base dimensions gridDimensionX0 and
                            // gridDimensionY0, and also use that width for the text box index,
                            // rather than the current gridDimensionX and gridDimensionY.
                            for (int j = 0; j < gridDimensionY0; j++)
                            {
                                for (int i = 0; i < gridDimensionX0; i++)
                                {
                                    clues = clues + textBox[i + j * gridDimensionX0].Text + ",";
                                    states = states + orgHide[i, j] + ",";
                                }
                            }
                            // The trailing comma is dropped from both lists. Only the clue line
                            // gets a newline after it.
                            clues = clues.Substring(0, clues.Length - 1) + "\n";
                            states = states.Substring(0, states.Length - 1);
                            text += clues;
                            text += states;
                            
                            byte[] bytes = encoding.GetBytes(text);
                            gZipStream.Write(bytes, 0, bytes.Length);
                            lastFile = fileName;
                        }
                        catch (Exception)
                        {
                            MessageBox.Show("書き込みに失敗しました");
                            return false;
                        }
                    }
                    finally
                    {
                        // The gzip stream is closed before the file stream, which writes the
                        // compressed tail into the file. Both closes run even when the inner write
                        // fails.
                        gZipStream.Close();
                        fileStream.Close();
                    }
                }
                catch (Exception)
                {
                    MessageBox.Show("書き込みに失敗しました");
                    return false;
                }
                // These lines run only after a successful write. The save menu item and tool
                // button 1 are disabled because nothing is left unsaved.
                saveData = true;
                if (保存ToolStripMenuItem.Enabled)
                {
                    保存ToolStripMenuItem.Enabled = false;
                }
                if (toolStripButton[1].Enabled)
                {
                    toolStripButton[1].Enabled = false;
                }
                result = true;
            }
            return result;
        }
        #endregion

        #region 印刷

        private void OnSetPage()
        {
            // The dialog starts from the stored paper size, orientation and margins. The fields
            // are updated only when the user presses OK.
            PageSetupDialog pageSetupDialog = new PageSetupDialog
            {
                AllowMargins = true,
                AllowOrientation = true,
                AllowPaper = true,
                EnableMetric = true,
                ShowNetwork = false
            };
            pageSetupDialog.PageSettings = new PageSettings
            {
                PaperSize = paperSize,
                Landscape = landScape
            };
            // The stored margins are in hundredths of an inch, as the dialog returns them;
            // EnableMetric has the dialog itself convert them when it shows millimetres.
            pageSetupDialog.PageSettings.Margins.Left = leftMargin;
            pageSetupDialog.PageSettings.Margins.Right = rightMargin;
            pageSetupDialog.PageSettings.Margins.Top = topMargin;
            pageSetupDialog.PageSettings.Margins.Bottom = bottomMargin;
            if (pageSetupDialog.ShowDialog().Equals(DialogResult.OK))
            {
                leftMargin = pageSetupDialog.PageSettings.Margins.Left;
                rightMargin = pageSetupDialog.PageSettings.Margins.Right;
                topMargin = pageSetupDialog.PageSettings.Margins.Top;
                bottomMargin = pageSetupDialog.PageSettings.Margins.Bottom;
                paperSize = pageSetupDialog.PageSettings.PaperSize;
                landScape = pageSetupDialog.PageSettings.Landscape;
            }
        }

        /// <summary>
        /// A flags value of 0 opens a preview sized to formWidth by formHeight, and 1 opens the
        /// print dialog. Any other value builds the document but shows neither.
        /// </summary>
        private void OnPrint(int flags)
        {
            if (flags == 0)
            {
                previewDlg = new PrintPreviewDialog();
                previewDlg.ClientSize = new Size((int)formWidth, (int)formHeight);
            }
            else if (flags == 1)
            {
                printDlg = new PrintDialog();
            }
            PrintDocument printDocument = new PrintDocument();
            // Each stored margin is divided by 2.54 and truncated. For example, 100 becomes 39.
            printDocument.DefaultPageSettings.Margins.Left = (int)(leftMargin / 2.54);
            printDocument.DefaultPageSettings.Margins.Right = (int)(rightMargin / 2.54);
            printDocument.DefaultPageSettings.Margins.Top = (int)(topMargin / 2.54);
            printDocument.DefaultPageSettings.Margins.Bottom = (int)(bottomMargin / 2.54);
            printDocument.DefaultPageSettings.PaperSize = paperSize;
            printDocument.DefaultPageSettings.Landscape = landScape;
            // PrintCanvas draws every page the document requests.
            printDocument.PrintPage += PrintCanvas;
            if (flags == 0)
            {
                previewDlg.Document = printDocument;
                previewDlg.ShowDialog();
                previewDlg.Dispose();
                printDocument.Dispose();
                return;
            }
            if (flags == 1)
            {
                printDlg.Document = printDocument;
                printDlg.AllowSomePages = true;
                printDlg.UseEXDialog = true;
                if (printDocument == null)
                {
                    MessageBox.Show(this, "null");
                }
                if (printDlg == null)
                {
                    MessageBox.Show(this, "pnull");
                }
                // The document prints only after OK. The dialog and the document are both disposed
                // whichever button was pressed.
                if (printDlg.ShowDialog().Equals(DialogResult.OK))
                {
                    printDocument.Print();
                }
                printDlg.Dispose();
                printDocument.Dispose();
            }
        }

        private void PrintCanvas(object sender, PrintPageEventArgs e)
        {
            // The stored left and top margins, not divided by 2.54, are used as the drawing
            // origin. HasMorePages is false, so the output is always a single page.
            PointF nextPointPos = new PointF(leftMargin, topMargin);
            DrawCanvas1(e.Graphics, nextPointPos);
            e.HasMorePages = false;
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit dispose, then the base Form
            // finishes its own cleanup.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
