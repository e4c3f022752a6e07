/*
 * Shows the puzzle's rules and controls as read-only scrolling help text.
 */
using System.Windows.Forms;

namespace Canal
{
	public class HelpDlg : Form
	{
		private TextBox textBox1;

		public HelpDlg()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			//
			// textBox1
			//
			this.textBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textBox1.Lines = new string[] {
				"【ルール】",
				"盤面のマスを水路と陸地に分けます。",
				"・数字のマスは陸地です。数字は、そのマスから縦横につながる陸地（島）のマス数です。島に数字はひとつだけです。",
				"・水路は縦横にひとつながりで、数字の合計を除いた残りのマスがすべて水路です。",
				"・水路が2×2のかたまりになってはいけません。",
				"",
				"【解き方】",
				"マスをクリックすると水路の色に塗ります。Ctrlキーを押しながらクリックすると陸地の印を付けます（数字のマスは陸地の印だけ）。色の付いたマスをクリックすると消えます。",
				"すべて正しく塗ると「正解」と表示されます。",
				"",
				"【ボタン】",
				"自動出題：答えがひとつに決まる問題を作ります。作成中はステータスバーに時間を表示します。",
				"入力出題：マスをクリックし、0～9のボタンで数字を入力します（Cで消去）。「出題完了」で数字の配置を確かめ、解答を始めます。",
				"パターン出題：マスを塗って水路の形を描きます。「出題完了」で形を確かめ、数字を置いて解けるかを調べます。",
				"次の一手：次に決まるマスを盤面に加えます。",
				"全解答：最後まで解きます。解けないときは「解答に失敗しました」と表示します。",
				"解答クリア：塗ったマスを消します。パターン出題の後はここから解答を始めます。",
				"元に戻す／やり直し：塗り（入力出題では数字の入力）を一手ずつ戻す／進めます。",
				"中止：問題の作成や解答を中止し、元に戻します。",
				"その他：読込・保存・ページ設定・プレビュー・印刷のメニューを開きます。",
				"",
				"【ツールバー】",
				"読込：ファイル（*.dat）から問題を読み込みます。盤面の大きさは問題に合わせて変わります。",
				"保存：問題をファイル（*.dat）に保存します。",
				"ページ設定／プレビュー／印刷：盤面を印刷します。",
				"オプション：盤面の大きさ、色（水路・陸地の印・入力マス）、終了時の設定の保存を変えます。",
				"中止：中止ボタンと同じです。",
				"ヘルプ：この画面を開きます。",
				"終了：終了します。保存していない問題は保存するかを確かめます。" };
			this.textBox1.Multiline = true;
			this.textBox1.ReadOnly = true;
			this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBox1.TabStop = false;
			//
			// HelpDlg
			//
			this.ClientSize = new System.Drawing.Size(520, 500);
			this.Controls.Add(this.textBox1);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "HelpDlg";
			this.ShowInTaskbar = false;
			this.Text = "ヘルプ";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
