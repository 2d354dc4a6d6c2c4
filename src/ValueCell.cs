/*
 * Models one value cell of a report template. It wraps a CellValueFormat, derives its displayed
 * text from that format, and picks its colors from its cell type and from whether the format is
 * empty or valid. The full constructor places the cell at a table and field index and links it
 * into a primary/dependent group. It also attaches a row or column header when the schema value's
 * auto-heading flags ask for one. SetValue, SetSumm and the ValueName setter each change the
 * format or name and then rerun UpdateText, so the text stays in step.
 */
using System.Collections;
using System.Drawing;
using System.Xml.Serialization;

namespace dalraRa.Common
{
	#region ValueCell : Cell
	public class ValueCell : Cell
	{
		#region Objects
		/// <summary>
		/// These stay -1 when the cell comes from the parameterless constructor or from a non-value
		/// cell type.
		/// </summary>
		private int					m_tableIndex = -1;	
		private int					m_fieldIndex = -1;	
		private DependenceEnum		m_dependence;
		private ArrayList			m_DependentCells;
		private ValueCell			m_PrimaryCell;
		private bool				m_IsRing;

		private CellValueFormat		m_value = new CellValueFormat();
		private string				m_valueName = "";

		private HeaderCell			m_RowHeader;
		private HeaderCell			m_ColHeader;
		#endregion

		#region Properties
		[XmlElement("value_format")]
		public CellValueFormat ValueFormat 
		{
			get{return m_value;}
			set{m_value=value;}
		}
		[XmlIgnore]
		public string ValueName 
		{
			get
			{
				// An explicit name comes first, then the format's custom name, then the format's
				// text. For example, with no explicit name and CustomName "Total", the result is
				// "Total".
				if (m_valueName != "") return m_valueName;
				if (m_value.CustomName != "") return m_value.CustomName;
				return m_value.Text;
			}
			set
			{
				m_valueName = value;
				UpdateText();
			}
		}
		public int TableIndex
		{
			get{return m_tableIndex;}
		}
		public int FieldIndex
		{
			get{return m_fieldIndex;}
		}
		public bool IsPrimary
		{
			get{return (m_dependence == DependenceEnum.Primary);}
		}
		[XmlIgnore]
		public bool IsRing
		{
			get{return m_IsRing;}
		}
		public bool IsDependent
		{
			get{return (m_dependence == DependenceEnum.Dependent);}
		}
		public override string Formula
		{
			get
			{
				return m_value.Formula;
			}
		}
		public override KnownColor ForeColor
		{
			get
			{
				// A filled value cell shows maroon text if its format is invalid and black text if
				// it is valid. Ring values are gray, and empty cells take their own lighter or
				// contrasting shade.
				switch (CellType)
				{
					case CellTypeEnum.Value:
					{
						if (!IsEmpty)
						{
							if (!ValueFormat.IsValid)
								return KnownColor.Maroon;
							else
								return KnownColor.Black;
						}
						else
							return KnownColor.DarkGreen;
					}
					case CellTypeEnum.RingValue:
					{
						if (!IsEmpty)
							return KnownColor.Gray;
						else
							return KnownColor.LightGray;
					}
					default:
					{
						if (!IsEmpty)
							return KnownColor.Black;
						else
							return KnownColor.Navy;
					}
				};
			}
		}
		public override KnownColor BackColor
		{
			get
			{
				if (!IsEmpty)
				{
					if(CellType == CellTypeEnum.RingValue)
						return KnownColor.LightGray;

					if(CellType == CellTypeEnum.Value)
					{
						if (!ValueFormat.IsValid)
							return KnownColor.MistyRose;
						else
							return KnownColor.Honeydew;
					}
				}
				return KnownColor.Window;
			}
		}
		public ValueCell PrimaryCell
		{
			get{return m_PrimaryCell;}
		}
		[XmlIgnore]
		public ArrayList DependentCells
		{
			get{return m_DependentCells;}
		}
		public HeaderCell RowHeader
		{
			get{return m_RowHeader;}
		}
		public HeaderCell ColHeader
		{
			get{return m_ColHeader;}
		}
		#endregion

		#region Constructors
		public ValueCell()
		{
			m_value.ParentCell = this;
		}
		public ValueCell(ReportPatternSchema.Value pValue, int tableIndex, int fieldIndex, string name, 
						 string defaultText, CellTypeEnum cellType, DependenceEnum dependence,
						 ValueCell primaryCell, bool isRing, HeaderCell rowHeader, HeaderCell colHeader)
						 :base(cellType, name, defaultText)
		{
			// Any other cell type makes this an Empty cell and returns at once. The indices stay
			// -1, and the cell gets no dependent list, primary cell or headers.
			if (cellType != CellTypeEnum.Value && cellType != CellTypeEnum.RingValue)
			{
				CellType = CellTypeEnum.Empty;
				return;
			}
			m_tableIndex = tableIndex;
			m_fieldIndex = fieldIndex;
			m_value.ParentCell = this;
			m_value.Init(pValue.ValueFormat);
			UpdateText();
			m_IsRing = isRing;

			m_dependence = dependence;
			// Only a primary cell gets a dependent list, and only a dependent cell keeps its
			// primary. AddDependentCell relies on this, because it adds only for primary cells.
			switch (m_dependence)
			{
				case DependenceEnum.Primary:
				{
					m_DependentCells = new ArrayList();
					break;
				}
				case DependenceEnum.Dependent:
				{
					m_PrimaryCell = primaryCell;
					break;
				}
			};
			// AutoHeadingType is a set of bit flags. A value with both Row and Column set keeps
			// both headers, while one with only Row set keeps just the row header.
			if ((pValue.AutoHeadingType & AutoHeadingEnum.Row) == AutoHeadingEnum.Row)
				m_RowHeader = rowHeader;
			if ((pValue.AutoHeadingType & AutoHeadingEnum.Column) == AutoHeadingEnum.Column)
				m_ColHeader = colHeader;
		}

		public override object Clone()
		{
			// The copy is shallow except for the value format. The clone therefore shares the
			// dependent list, primary cell and headers with the original.
			ValueCell ahc = MemberwiseClone() as ValueCell;
			ahc.m_value = m_value.Clone() as CellValueFormat;			
			return ahc;
		}
		#endregion

		public void AddDependentCell(ValueCell DependentCell)
		{
			if (m_dependence != DependenceEnum.Primary)
				return;
			m_DependentCells.Add(DependentCell);
		}

		public void UpdateText()
		{
			// An empty format gives empty text, and so does an empty name. In either case the cell
			// falls back to its default text.
			m_text = ValueFormat.IsEmpty ? "" : ValueName;
			if (m_text == "") m_text = m_default;
		}
		
		public void SetSumm(object Summ, object Heading)
		{
			// A summary object of any other type becomes null through the as cast instead of
			// throwing.
			BDSLib.IBDSSummarization pSumm =(Summ == null) ? null : Summ as BDSLib.IBDSSummarization;
			string strHeading =(Heading == null) ? "" : Heading.ToString();

			m_value.SetSumm(pSumm, strHeading);
			// Clearing the explicit name also reruns UpdateText, so the text is rebuilt from the
			// updated format.
			ValueName = "";
		}

		public void SetValue(CellValueFormat pValue)
		{
			m_value.Init(pValue);
			UpdateText();
		}

	}
	#endregion
}
