/*
 * Drives a status strip from supplied controls and three WinForms timers. Setting MsgOperation
 * shows a message and flashes the strip. SetProgressCurrentValue moves the progress bar and, once
 * progress reaches 100, schedules the bar's reset. Each timer handler counts its own ticks in a
 * private counter; when the count runs out, it stops its timer and clears the operation label, so
 * whichever timer finishes first blanks the message. Because these are System.Windows.Forms
 * timers, the handlers run on the UI thread and can touch the controls directly.
 */
namespace Framework
{
    using NG.Windows.Manager;
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    public sealed class StatusStripService : NG.Windows.Manager.IStatusStripService
    {
        #region 指定操作进度条有效，最大值为100
        /// <summary>
        /// Upper bound given to the progress bar; SetProgressCurrentValue treats any value at or
        /// above it as completion.
        /// </summary>
        private const int ProgressMaxNum = 100;
        #endregion

        #region 信息显示完毕前等待的计时次数
        /// <summary>
        /// Used by both the operation and progress timers: starting from a count of 0, four ticks
        /// raise it to 4 and the fifth tick ends the display, about 2.5 s at the 500 ms interval.
        /// </summary>
        private const int DisplayTickCount = 4;
        #endregion

        #region 控件定义
        /// <summary>
        /// 状态栏显示状态的控件
        /// </summary>
        private ToolStripStatusLabel _msgStatusLabel = null;

        /// <summary>
        /// 状态栏显示操作的控件
        /// </summary>
        private ToolStripStatusLabel _msgOperationLabel = null;

        /// <summary>
        /// 状态栏显示进度的控件
        /// </summary>
        private ToolStripProgressBar _progressBar = null;

        /// <summary>
        /// 主状态栏的控件 
        /// </summary>
        private StatusStrip _mainStatus = null;

        /// <summary>
        /// 状态栏闪烁控件
        /// </summary>
        private Timer _statusTimer = null;

        /// <summary>
        /// 状态栏显示进度控件
        /// </summary>
        private Timer _progressTimer = null;

        /// <summary>
        /// 状态栏显示操作控件
        /// </summary>
        private Timer _operationTimer = null;

        /// <summary>
        /// 记录闪烁进度
        /// </summary>
        private int _iGlint = (int)FlickerGlint.EndPause;

        /// <summary>
        /// 记录进度条状态更改情况
        /// </summary>
        private int _iProgress = 0;

        /// <summary>
        /// 记录信息显示完毕后的状态
        /// </summary>
        private int _iOperation = 0;
        #endregion

        #region 枚举定义
        /// <summary>
        /// 枚举闪烁进度
        /// </summary>
        enum FlickerGlint
        {
            /// <summary>
            /// Implicitly 0; ticks with counter values 0 to 5 alternate the strip colour, giving
            /// three highlighted ticks.
            /// </summary>
            Initialization,//初始化
            FirstPause = 6,//暂停
            EndPause = 12//暂停结束
        }
        #endregion

        /// <summary>
        /// 构造函数，如果这里未传递合法参数，默认为空
        /// </summary>
        /// <param name="mainStatus">主状态栏控件</param>
        /// <param name="msgStatusLabel">状态栏信息显示控件</param>
        /// <param name="msgOperationLabel">状态栏操作显示控件</param>
        /// <param name="progressBar">状态栏进度显示控件</param>
        /// <param name="statusTimer">状态闪烁显示时间控件</param>
        /// <param name="progressTimer">状态进度显示时间控件</param>
        /// <param name="operationTimer">状态操作显示时间控件</param>
        public StatusStripService(StatusStrip mainStatus, ToolStripStatusLabel msgStatusLabel, ToolStripStatusLabel msgOperationLabel, ToolStripProgressBar progressBar, Timer statusTimer, Timer progressTimer, Timer operationTimer)
        {
            this._msgStatusLabel = msgStatusLabel;
            this._msgOperationLabel = msgOperationLabel;
            this._progressBar = progressBar;
            this._statusTimer = statusTimer;
            this._operationTimer = operationTimer;
            // Every reference except mainStatus is dereferenced in this constructor, so the
            // labels, progress bar and timers must not be null; the intervals set here fix the
            // timing of all three displays.
            this._operationTimer.Interval = 500;
            this._statusTimer.Interval = 300;
            this._mainStatus = mainStatus;
            this._progressTimer = progressTimer;
            this._progressTimer.Interval = 500;
            this._statusTimer.Tick += new EventHandler(StatusTimer_Tick);
            this._progressTimer.Tick += new EventHandler(ProgressTimer_Tick);
            this._operationTimer.Tick += new EventHandler(_operationTimer_Tick);
            this._progressBar.Maximum = ProgressMaxNum;
            this._progressBar.Minimum = 0;
            this._msgOperationLabel.Text = string.Empty;
        }

        /// <summary>
        /// 操作执行后显示信息定时控件
        /// </summary>
        /// <param name="sender">控件引用</param>
        /// <param name="e">传递参数，无需指定</param>
        void _operationTimer_Tick(object sender, EventArgs e)
        {
            if (_iOperation < DisplayTickCount)
            {
                _iOperation++;
            }
            else
            {
                _operationTimer.Stop();
                this._msgOperationLabel.Text = string.Empty;
            }
        }

        /// <summary>
        /// 进度显示定时控件
        /// </summary>
        /// <param name="sender">控件引用</param>
        /// <param name="e">传递参数，无需指定</param>
        void ProgressTimer_Tick(object sender, EventArgs e)
        {
            if (_iProgress < DisplayTickCount)
            {
                _iProgress++;
            }
            else
            {
                _progressTimer.Stop();
                // The bar returns to 0 so the next operation starts from an empty bar.
                _progressBar.Value = 0;
                this._msgOperationLabel.Text = string.Empty;
            }
        }

        /// <summary>
        /// 状态闪烁显示定时器方法
        /// </summary>
        /// <param name="sender">控件引用</param>
        /// <param name="e">传递参数，无需指定</param>
        private void StatusTimer_Tick(object sender, EventArgs e)
        {
            // Trace after MsgOperation resets the counter to 0, at a 300 ms interval: ticks at 0–5
            // flash (even gives ActiveCaption, odd gives Control), the tick at 6 restores Control,
            // ticks at 7–12 only count as a pause, and the tick at 13 stops the timer, so the
            // message clears after 14 ticks, about 4.2 s.
            if (_iGlint < (int)FlickerGlint.FirstPause)
            {
                if (_iGlint % 2 == 0)
                {
                    this._mainStatus.BackColor = SystemColors.ActiveCaption;
                }
                else
                {
                    this._mainStatus.BackColor = SystemColors.Control;
                }
                _iGlint++;
            }
            else if (_iGlint == (int)FlickerGlint.FirstPause)
            {
                this._mainStatus.BackColor = SystemColors.Control;
                _iGlint++;
            }
            else if (_iGlint > (int)FlickerGlint.FirstPause && _iGlint <= (int)FlickerGlint.EndPause)
            {
                _iGlint++;
            }
            else if (_iGlint > (int)FlickerGlint.EndPause)
            {
                _statusTimer.Stop();
                _iGlint = (int)FlickerGlint.Initialization;
                this._msgOperationLabel.Text = string.Empty;
            }
        }

        /// <summary>
        /// 获取当前状态栏信息
        /// </summary>
        public string MsgStatus
        {
            get
            {
                return _msgStatusLabel.Text;
            }
        }

        /// <summary>
        /// 获取或设置当前状态栏操作信息
        /// </summary>
        public string MsgOperation
        {
            get
            {
                return _msgOperationLabel.Text;
            }
            set
            {
                _msgOperationLabel.Text = value;
                // Restarting from Initialization means a message set mid-cycle flashes again from
                // the beginning instead of finishing the earlier cycle.
                _iGlint = (int)FlickerGlint.Initialization;
                _statusTimer.Start();
            }
        }

        /// <summary>
        /// 获取当前进度值
        /// </summary>
        public int ProgressCurrentValue
        {
            get
            {
                return _progressBar.Value;
            }
        }

        /// <summary>
        /// 设置当前进度值
        /// </summary>
        /// <param name="msgOperation">传递信息</param>
        /// <param name="progressCurrentValue">传递进度</param>
        public void SetProgressCurrentValue(string msgOperation, int progressCurrentValue)
        {
            // Values below 100 update the label and bar directly; a negative value reaches
            // ProgressBar.Value, which throws ArgumentOutOfRangeException below Minimum.
            if (progressCurrentValue < ProgressMaxNum)
            {
                _msgOperationLabel.Text = msgOperation;
                _progressBar.Value = progressCurrentValue;
            }
            else
            {
                // At 100 or more the bar is not set and msgOperation is ignored: the bar keeps its
                // last value, say 90, until the progress timer, restarted from a count of 0, sets
                // it to 0 about 2.5 s later.
                _iProgress = 0;
                _progressTimer.Start();
            }
        }
    }
}
