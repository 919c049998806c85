/*
 * Converts RTF markup to plain text with the Itenso RTF library and renders list bullets as "-".
 */
using Itenso.Rtf.Converter.Text;
using Itenso.Rtf.Support;

namespace LazyTest.Model
{
	public class RtfHelper
	{
		public static string RtfToText(string rtf)
		{
			RtfTextConvertSettings settings = new RtfTextConvertSettings();
			settings.BulletText = "-";
			RtfTextConverter converter = new RtfTextConverter(settings);
			RtfInterpreterTool.Interpret(rtf, converter);
			return (converter.PlainText);
		}
	}
}
