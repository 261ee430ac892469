/*
 * Turns a control's formula attribute into client script. Names in braces are taken as the
 * controls it depends on, each placeholder becomes that control's numeric value, and the result is
 * assigned to this control's value. The script goes to the shared FormulaScriptsRegister both as
 * an onchange handler on every dependency and as a startup block, so the value is computed on load
 * and again whenever an input changes.
 */
using System;
using System.Collections;
using System.Web.UI;

namespace AspNetPlatform.Framework.Parse
{
	/// <summary>
	/// 公式脚本发布辅助类
	/// </summary>
	public class FormulaReleaser
	{
		private FormulaScriptsRegister register;
		private Control control;

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="control">发布者控件</param>
		/// <param name="register">用于脚本发布的脚本注册器</param>
		public FormulaReleaser(Control control, FormulaScriptsRegister register)
		{
			this.control = control;
			this.register = register;
		}

		/// <summary>
		/// 根据公式进行脚本发布
		/// </summary>
		public void Release()
		{
			// 取得定义在控件内的公式
			string formulaText = GetFormulaAttribute();
			// A control without the attribute, or with it empty, registers nothing.
			if (formulaText == null || formulaText.Length == 0)
			{
				return;
			}

			// 从公式中找出依赖控件列表
			ArrayList depList = GetDependencyList(formulaText);
			
			// 根据依赖列表和公式文本生成脚本主体
			string scriptBody = GenerateScriptBody(depList, formulaText);

			// 进行脚本发布
			for (int i=0; i<depList.Count; i++)
			{
				register.RegisterEvent(depList[i].ToString(), "onchange", scriptBody);
			}
			
			// 注册控件启动时的计算脚本
			register.RegisterStartup(GetStartupKey(), scriptBody);
		}

		private string GetFormulaAttribute()
		{
			string formulaText = "";
			if (control is System.Web.UI.HtmlControls.HtmlControl)
			{
				formulaText = ((System.Web.UI.HtmlControls.HtmlControl)control).Attributes[ParseAttributes.Formula];
			}

			// For a control of neither kind, the empty string is returned.
			if (control is System.Web.UI.WebControls.WebControl)
			{
				formulaText = ((System.Web.UI.WebControls.WebControl)control).Attributes[ParseAttributes.Formula];
			}

			return formulaText;
		}

		/// <summary>
		/// Example: "{a}+{b}*2" yields a, then b, and the trailing *2 with no brace adds nothing,
		/// giving [a, b].
		/// </summary>
		private ArrayList GetDependencyList(string formulaText)
		{
			ArrayList depList = new ArrayList();
			string text = formulaText;
			while (text.Length > 0)
			{
				int index = text.IndexOf('{');
				if (index == -1)
				{
					index = text.Length;
				}

				int end = text.IndexOf('}', index);
				if (end == -1)
				{
					end = text.Length;
				}

				if (end-index-1 > 0)
				{
					depList.Add(text.Substring(index+1, end-index-1));
				}

				if (end+1 > text.Length-1)
				{
					text = "";
				}
				else 
				{
					text = text.Substring(end+1);
				}
			}

			return depList;
		}

		private string GenerateScriptBody(ArrayList depList, string formulaText)
		{
			string script = formulaText;
			for (int i=0; i<depList.Count; i++)
			{
				// Each {name} becomes (parseFloat(document.all.name.value)), so {a}+{b} adds
				// numbers instead of joining strings.
				script = script.Replace("{"+depList[i].ToString()+"}", GetClientValueCasing(depList[i].ToString()));
			}

			// Firing onblur and onchange afterwards lets handlers on this control, such as other
			// formulas that depend on it, run in turn.
			script = GetClientValue(control.ClientID) + " = " + script + ";\n" + GetFireEventScript(control.ClientID);

			script += GetNaNCheckScript(control.ClientID);

			return script;
		}

		private string GetFireEventScript(string ctlClientID)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append("document.all." + ctlClientID + ".fireEvent(\"" + "onblur\");\n");
			sb.Append("document.all." + ctlClientID + ".fireEvent(\"" + "onchange\");\n");

			return sb.ToString();
		}

		private string GetClientValue(string ctlClientID)
		{
			return "document.all." + ctlClientID + ".value";
		}

		private string GetClientValueCasing(string ctlClientID)
		{
			return "(parseFloat(" + GetClientValue(ctlClientID) + "))";
		}

		private string GetStartupKey()
		{
			return control.ClientID + "_FormulaStartup";
		}
		
		/// <summary>
		/// A blank or non-numeric input makes parseFloat give NaN; this check clears the field
		/// rather than leaving that text in it.
		/// </summary>
		private string GetNaNCheckScript(string ctlClientID)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append("if (" + GetClientValue(ctlClientID) + " == \"NaN\")\n");
			sb.Append("{\n");
			sb.Append("\t" + GetClientValue(ctlClientID) + " = \"\"\n");
			sb.Append("}\n");

			return sb.ToString();
		}
	}
}
