/*
 * Holds chart display settings, a label flag and a per-index list of trend-line flags, and moves
 * them to and from XML, by file or by string, with XmlSerializer. A file read returns null when
 * the file cannot be opened, and a file write falls back to a temp-folder file when the given path
 * cannot be opened.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using System.Collections;

namespace dalraRa.Common
{
	[XmlRoot("ChartPreferences"), ComVisible(false), Serializable]
	public class ChartPreferences
	{
		public const string DefaultFileName = "ChartPreferences.xml";

		#region Data Memebers
		
		private bool showLabels = false;
		/// <summary>
		/// Entries are cast to bool when read, so the list must hold only Boolean values.
		/// </summary>
		private ArrayList showTrendLines = new ArrayList();

		#endregion

		#region Properties
		[XmlElement("ShowLabels", typeof(Boolean))]
		public bool ShowLabels
		{
			get
			{
				return showLabels;
			}
			set
			{
				showLabels = value;
			}
		}

		[XmlElement("ShowTrendLines", typeof(Boolean))]
		public ArrayList TrendLines
		{
			get
			{
				return this.showTrendLines;
			}
			set
			{
				this.showTrendLines = value;
			}
		}

		public void ShowTrendLine(int index, bool show)
		{
			// Pads with false until index is valid; for example, with 1 entry, ShowTrendLine(3,
			// true) adds entries 1 to 3 as false and then sets entry 3, leaving 4 entries. A
			// negative index skips the loop, and the ArrayList indexer then throws.
			while (this.showTrendLines.Count <= index)
				this.showTrendLines.Add(false);

			this.showTrendLines[index] = show;
		}

		public bool IsTrendLineShow(int index)
		{
			if (index < 0 || index >= this.showTrendLines.Count)
				throw new ArgumentOutOfRangeException("index");

			return (bool)this.showTrendLines[index];
		}

		public int TrendLinesCount
		{
			get
			{
				return this.showTrendLines.Count;
			}
		}
		#endregion

		#region XML
		public static ChartPreferences DeserializeFromXml(string xmlFileName)
		{
			ChartPreferences o = null;
			TextReader reader = null;

			try
			{
				// Any of the caught open errors leaves reader null, and the method then returns
				// null; errors from deserializing still propagate after the reader is closed.
				reader = new StreamReader(xmlFileName);
			}
			catch (ArgumentException) { }
			catch (FileNotFoundException) { }
			catch (DirectoryNotFoundException) { }
			catch (IOException) { }

			if (reader != null)
			{
				try
				{
					o = new XmlSerializer(typeof(ChartPreferences)).Deserialize(reader) as ChartPreferences;
				}
				finally
				{
					reader.Close();
				}
			}

			return o;
		}

		public string SerializeToXml(string xmlFileName)
		{
			// The default target, used only when opening xmlFileName throws one of the caught
			// exceptions; the returned string is the path actually written, and an error opening
			// this fallback is not caught.
			string result = Path.Combine(Path.GetTempPath(), ChartPreferences.DefaultFileName);
			TextWriter writer;
			try
			{
				writer = new StreamWriter(xmlFileName);
				result = xmlFileName;
			}
			catch (UnauthorizedAccessException)
			{
				writer = new StreamWriter(result);
			}
			catch (ArgumentException)
			{
				writer = new StreamWriter(result);
			}
			catch (DirectoryNotFoundException)
			{
				writer = new StreamWriter(result);
			}
			catch (PathTooLongException)
			{
				writer = new StreamWriter(result);
			}
			catch (IOException)
			{
				writer = new StreamWriter(result);
			}
			catch (System.Security.SecurityException)
			{
				writer = new StreamWriter(result);
			}

			if (writer != null)
			{
				try
				{
					new XmlSerializer(typeof(ChartPreferences)).Serialize(writer, this);
				}
				finally
				{
					writer.Close();
				}
			}

			return result;
		}

		public string SerializeToString()
		{
			StringWriter writer = new StringWriter();
			new XmlSerializer(typeof(ChartPreferences)).Serialize(writer, this);
			return writer.GetStringBuilder().ToString();
		}

		public static ChartPreferences DeserializeFromString(string xmlString)
		{
			StringReader reader = new StringReader(xmlString);
			return (ChartPreferences)new XmlSerializer(typeof(ChartPreferences)).Deserialize(reader);
		}
		
		#endregion
	}
}
