/*
 * A borderless window that paints the calibration screen. SetDVIZoneInfo sizes the client area and
 * sets both colours. GridSegmentation splits the middle zone into cells. The light-point calls
 * change a count of lit cells. Each setter only stores state and calls Invalidate. OnPaint then
 * draws the background, the middle zone from the top-left corner, and the first count cells in
 * white, row by row.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Common.Controls
{
    /// <summary>
    /// 打屏窗口：在 DVI 输出上显示背景区、左上角的中间区，以及中间区网格中的白色亮点
    /// </summary>
    public class BlankScreen : Form
    {
        private int _midWidth;
        private int _midHeight;
        private Color _midColor;
        private int _rows;
        private int _columns;
        private int _lightPointCount;

        public BlankScreen()
        {
            // Without a border, the client size set in SetDVIZoneInfo is the whole window. Manual
            // start takes the position from Location.
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            DoubleBuffered = true;
        }

        /// <summary>
        /// 窗口置顶
        /// </summary>
        public bool Topmost
        {
            get { return TopMost; }
            set { TopMost = value; }
        }

        /// <summary>
        /// 设置背景区与中间区的尺寸和颜色
        /// </summary>
        public void SetDVIZoneInfo(int backWidth, int backHeight, int midWidth, int midHeight, Color backColor, Color midColor)
        {
            ClientSize = new Size(backWidth, backHeight);
            BackColor = backColor;
            _midWidth = midWidth;
            _midHeight = midHeight;
            _midColor = midColor;
            Invalidate();
        }

        /// <summary>
        /// 将中间区分成 rows 行 columns 列
        /// </summary>
        public void GridSegmentation(int rows, int columns)
        {
            _rows = rows;
            _columns = columns;
            Invalidate();
        }

        /// <summary>
        /// 从左上角起逐行点亮后续 count 个格子
        /// </summary>
        public void AddLightPoint(int count = 1)
        {
            // The count is capped at the cell count: 7 lit in a 2 by 4 grid plus 3 gives 8. Before
            // GridSegmentation the cap is 0, so nothing lights.
            _lightPointCount = Math.Min(_lightPointCount + count, _rows * _columns);
            Invalidate();
        }

        /// <summary>
        /// 熄灭最后一个亮点
        /// </summary>
        public void DeletePonit()
        {
            _lightPointCount = Math.Max(_lightPointCount - 1, 0);
            Invalidate();
        }

        /// <summary>
        /// 熄灭全部亮点
        /// </summary>
        public void DeletAllPoint()
        {
            _lightPointCount = 0;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (var midBrush = new SolidBrush(_midColor))
            {
                e.Graphics.FillRectangle(midBrush, 0, 0, _midWidth, _midHeight);
            }
            // Float division allows fractional cells, e.g. 64 over 3 columns gives 21.33. Cell n
            // sits at column n % columns and row n / columns, so n 5 in 4 columns is column 1, row
            // 1.
            float cellWidth = (float)_midWidth / _columns;
            float cellHeight = (float)_midHeight / _rows;
            for (int n = 0; n < _lightPointCount; n++)
            {
                e.Graphics.FillRectangle(Brushes.White, n % _columns * cellWidth, n / _columns * cellHeight, cellWidth, cellHeight);
            }
        }
    }
}
