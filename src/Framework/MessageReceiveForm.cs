/*
 * Receives a text message through window messages, one byte at a time, and uses it to set up or
 * drive the application. The text is parsed into the static BPMAppInfoEntity fields and control
 * masks, and then MainForm is told to exit, open the main form, or open a function form. The
 * static isInitialized flag makes the full environment setup happen only for the first accepted
 * message in the process; later messages only pick a command.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using i6.Common.Util;
using NG.Windows.Forms.Controls;
using NG.Windows.Manager;
using NG.Windows.Interface;
using System.IO;
using NG.Windows.Forms;
using NG.UP.Kernel.Client;
using NG.Log.Log4Net;
using i6AppInfoEntity = SCM.DataEntity.Common.BPMAppInfoEntity;

namespace Framework
{
	/// <summary>
	/// 消息处理窗体
	/// </summary>
	internal class MessageReceiveForm : Form
	{
		#region 成员
		
		/// <summary>
		/// WndProc treats this message number as carrying one byte of text, or, when WParam is
		/// zero, as the end of the text.
		/// </summary>
		public const int WM_USER = 0x403;

		private MainForm mainForm;
		private i6.Web.i6WebAppInfo appInfo;
		/// <summary>
		/// Set by AnaylistInfo from the user parameters; CreateEvnInfo chooses its branch by this
		/// value.
		/// </summary>
		private string commandParm;
		private string password;

		private NG.Log.Log4Net.ILogger logger;

		private IContainer components = null;
		private BackgroundWorker _backgroundWorker = null;

		#endregion 成员

		#region 属性

		/// <summary>
		/// Static, so the flag is shared by every instance. Once it is set, AnaylistInfo returns
		/// before touching the environment fields.
		/// </summary>
		private static bool isInitialized = false;

		#endregion 属性

		#region 构造方法

		/// <summary>
		/// 无参构造
		/// </summary>
		public MessageReceiveForm()
		{
			logger = new Log4NetLoggerFactory().CreateLogger(this.GetType(),"Winform");
			this.Construct();
		}


		/// <summary>
		/// 构建mainForm
		/// </summary>
		public MessageReceiveForm(MainForm mainForm)
		{
			// CreateEvnInfo calls into this MainForm for every command.
			this.mainForm = mainForm;
			this.Construct();
		}

		/// <summary>
		/// 构建
		/// </summary>
		private void Construct()
		{
			this.InitializeComponent();
			this.Text = "i6-EC";
		}
		
		#endregion 构建方法

		#region InitializeComponent

        private void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            FunctionForm.GetAuthenticationData();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // MessageReceiveForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.Name = "MessageReceiveForm";
            this.Padding = new System.Windows.Forms.Padding(2000, 2000, 0, 0);
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);

        }


		#endregion InitializeComponent

		#region 事件

		protected override void WndProc(ref Message m)
		{
			// 判断是否是指定的消息处理
			if(m.Msg == WM_USER)
			{
				if((Int32)m.WParam != 0)
				{
					// Only the low byte of WParam is kept; for example, 0x141 gives 0x41. Bytes
					// beyond the 2000-byte buffer are dropped, but each message is still consumed.
					byte msgPart = (byte)(Int32)(m.WParam);
					if(messageLength < messageBytes.Length)
					{
						messageBytes[messageLength] = msgPart;
						messageLength++;
					}
					return;
				}
				// The logger is created on every completed message, so the logging in
				// CreateEvnInfo works whichever constructor built the form.
				this.logger = new Log4NetLoggerFactory().CreateLogger(this.GetType(),"Winform");
				this.logger.Info("Get WebForm Message");
				// The bytes are decoded with the system's default code page, so the sender must
				// encode the text the same way.
				string messageInfo = Encoding.Default.GetString(messageBytes,0,messageLength);
				// Reset so the next message starts filling the buffer from index 0.
				messageLength = 0;
				this.CreateEvnInfo(messageInfo);
				this.logger.Info("Processed Web Form Message");
			}
			else
				base.WndProc(ref m);
		}

		#endregion 事件

		#region 事件

		/// <summary>
		/// 创建当前执行环境变量
		/// </summary>
		/// <param name="newMessageInfo">从Web传过来的环境变量</param>
		private void CreateEvnInfo(string newMessageInfo)
		{
			// If parsing fails for any reason, such as a missing marker, too few fields or a
			// non-numeric number, the message is shown and the application exits. commandParm is
			// tested only after AnaylistInfo has set it.
			try
			{
				this.logger.Info("Analyse WebForm Message Start");
				this.AnaylistInfo(newMessageInfo);
				this.logger.Info("Analyse WebForm Message End");
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message);
				Application.Exit();
				return;
			}

			//退出已打开的程序
			if(this.commandParm.Contains("EXIT"))
			{
				this.mainForm.OnExitClick();
			}

				//已经有程序在运行!
			else if(MessageReceiveForm.isInitialized)
			{
				// Later messages only open forms; the environment set from the first message stays
				// as it is.
				this.mainForm.OpenFuncForm(commandParm);
			}
				//开始第一个程序
			else
			{
				MessageReceiveForm.isInitialized = true;//程序已经初始化
				this.mainForm.SetStatusInfo();//设置状态栏
				//更新当前目录下的配置文件
				//更新客户端的配置文件
				if(i6AppInfoEntity.UserConnectString == "")
				{
				}
				else
				{
					// The configuration is saved only when the first message supplied a non-empty
					// user connection string.
					this.mainForm.SaveConfig();
				}
				//设置NGForm的静态参数
				NGForm.OCode = i6AppInfoEntity.OCode;
				NGForm.LogID = i6AppInfoEntity.LoginID;
				NGForm.UserType = i6AppInfoEntity.UserType;

                // Only the exact text "main" opens the main form; any other command is passed on
                // as a function form request.
                if (this.commandParm == "main")
				{
					this.mainForm.OpenMainForm();//打开主窗体
				}
				else
				{
					this.mainForm.OpenFuncForm(this.commandParm);//打开功能窗体
				}
			}
		}

		/// <summary>
		/// 从Web传过来的环境变量进行分析
		/// </summary>
		/// <param name="messageInfo">环境变量</param>
		private void AnaylistInfo(string messageInfo)
		{
			// The text is expected as user parameters, then the marker "COMMOND", then
			// comma-separated server parameters. If the marker is at index 0, Substring gets
			// length -1 and throws, which CreateEvnInfo catches.
			int index = messageInfo.IndexOf("COMMOND",0);
			if(index < 0)
			{
				throw new Exception("调用应用的参数不正确！");
			}
			else
			{
				string userParms = messageInfo.Substring(0,index-1);
				// Adding 7 skips the marker itself. Substring(0, index-1) also drops the one
				// character just before it.
				string appServerParm = messageInfo.Substring(index + 7);

				// Each '@' and each '*' separates fields on its own, and adjacent separators yield
				// empty entries. For example, "a@@b" gives "a", "", "b", and index 8 counts those
				// empty entries.
				string[] detailUserParms = userParms.Split(new char[]{'@','@','*','*'});
				commandParm = detailUserParms[8];

				// The command is the third piece after splitting on ']'; for example, "x]y]main"
				// gives "main".
				string[] userCommand = commandParm.Split(new char[]{']'});
				commandParm = userCommand[2];
				// EXIT messages, and any message after the first setup, stop here and leave the
				// static environment untouched.
				if(commandParm.Contains("EXIT"))
					return;
				if(isInitialized)
					return;
				//分解从Web传送过来的环境变量
				string[] binParms = appServerParm.Split(',');
				// At least 20 fields are required. The fields are then read by position, up to
				// index 27.
				if(binParms.Length < 20)
				{
					throw new Exception("调用应用的参数不正确！");
				}
				//保存在当前应用的静态环境对象中
                i6AppInfoEntity.LoginID = binParms[0];
				i6AppInfoEntity.UserName = binParms[1];
				i6AppInfoEntity.UCode = binParms[2];
				i6AppInfoEntity.UName = binParms[3];
				i6AppInfoEntity.OCode = binParms[4];
				i6AppInfoEntity.OrgName = binParms[5];
				i6AppInfoEntity.UserConnectString = binParms[6];
				i6AppInfoEntity.PubConnectString = binParms[7];
				i6AppInfoEntity.UserHostName = binParms[8];
				i6AppInfoEntity.UserHostAddress = binParms[9];
				i6AppInfoEntity.PhysicalApplicationPath = binParms[10];
				i6AppInfoEntity.ApplicationPath = binParms[11];
				i6AppInfoEntity.CurYear = binParms[12];
				// int.Parse throws FormatException on non-numeric text, which ends in the catch of
				// CreateEvnInfo.
				i6AppInfoEntity.CurAccper = int.Parse(binParms[13]);
				i6AppInfoEntity.QtyPrecision = int.Parse(binParms[14]);
				i6AppInfoEntity.PrcPrecision = int.Parse(binParms[15]);
				i6AppInfoEntity.ListPageSize = int.Parse(binParms[16]);
				i6AppInfoEntity.ReportPageSize = int.Parse(binParms[17]);
                i6AppInfoEntity.Product = binParms[18];
                i6AppInfoEntity.AppServerName = binParms[22];
                i6AppInfoEntity.UserType = binParms[23];
                password = binParms[21];
                i6AppInfoEntity.TradeEditType = int.Parse(binParms[25]);
                i6AppInfoEntity.Series = binParms[26];
                string workingLogBefore = binParms[27];
                //当天工作日志是否按“上月底”开始计算，true 按上月底计算，false按上月1号计算
                if (workingLogBefore.ToLower() == "true")
                {
                    // Compared after ToLower, so any capitalisation of "true" counts, and every
                    // other value gives false.
                    ControlInfo.IsWork = true;
                }
                else
                {
                    ControlInfo.IsWork = false;
                }
				this.logger.Info("Analyse Message String In Analyse WebForm Message");
			

				//保存模块的掩码格式(显示的时候接保存的精度格式)
				string strMask = "##,###,###.";
				// The mask "##,###,###." is 11 characters long and is padded with zeros to the
				// precision. For example, PrcPrecision 2 gives "##,###,###.00". The money masks
				// always use 2 decimals.
				ControlInfo.SetPriceMask(strMask.PadRight(strMask.Length + i6AppInfoEntity.PrcPrecision, '0'));
				ControlInfo.SetQuantityMask(strMask.PadRight(strMask.Length + i6AppInfoEntity.QtyPrecision,'0'));
				ControlInfo.SetMoneyMask(strMask.PadRight(strMask.Length + 2, '0'));
				// Differs from the masks above only in that its last integer placeholder is 0
				// rather than #.
				string strMaskNoFocus = "##,###,##0.";
				ControlInfo.SetPriceMaskNoFocus(strMaskNoFocus.PadRight(strMaskNoFocus.Length + i6AppInfoEntity.PrcPrecision, '0'));
				ControlInfo.SetQuantityMaskNoFocus(strMaskNoFocus.PadRight(strMaskNoFocus.Length + i6AppInfoEntity.QtyPrecision, '0'));
				ControlInfo.SetMoneyMaskNoFocus(strMaskNoFocus.PadRight(strMaskNoFocus.Length + 2, '0'));

				//初始化个性化文件路径
				ManagerHelper.IndividualSettings.UserId = i6AppInfoEntity.LoginID;
				ManagerHelper.IndividualSettings.Directory = Application.StartupPath + "\\CustomFile";
				this.logger.Info("Set Controls MaskType In  Analyse WebForm Message");

                if (i6AppInfoEntity.AppServerName != string.Empty)
                {
                    //在客户端直连服务器运行时，需要为i6AppInfoEntity的连接字符串参数赋值
                    this.mainForm.EditServername();
                }
				KernelProxyClient client = new KernelProxyClient();
				
                KernelProxyClient.SetWebService("HTTP://" + i6AppInfoEntity.AppServerName + "/KernelService.asmx");
				//设置权限审批日志的ID（每次登录的时候WebForm产生的，LogID在同一次登录时值不变）
				KernelProxyClient.SetAuthenticationInfoID(binParms[19]);
				// Fields 19 and 20 carry the authentication info ID and the session ID; neither is
				// copied into BPMAppInfoEntity.
				KernelProxyClient.SessionID = binParms[20];
				this.logger.Info("Set Up Web Service Location In Analyse WebForm Message");
				//更改视图控件库的语种
				WinFormCultureInfo.AddClientLanguageInfo(Thread.CurrentThread.CurrentUICulture.IetfLanguageTag);
				this.mainForm.EditTitle();
				// This runs only at the end of the first successful setup.
				this.DeleteNGLogFile();
			}
		}

		private void DeleteNGLogFile()
		{
			if(File.Exists(@"C:\NGAutoLogin.txt"))
			{
				File.Delete(@"C:\NGAutoLogin.txt");
			}
		}

		#endregion 事件

		#region 消息接受变量
		/// <summary>
		/// Fixed capacity of 2000 bytes. messageLength counts the filled bytes and is reset after
		/// each completed message.
		/// </summary>
		private byte[] messageBytes = new byte[2000];
		private int messageLength = 0;
		#endregion 消息接受变量
	}
}
