/*
 * Ties a margin line's file path to its tooth number and collar data. CollarInfo starts as a
 * default CollarMetaData, so IsCollarInfoValid is false until a constructed value is assigned.
 */
namespace DordeVio.Model
{
	public class MetaMarginLine : MetaObject
	{
		int m_ToothNumber;
		CollarMetaData m_CollarInfo;

		public MetaMarginLine() {}

		public MetaMarginLine(string filePath, int toothNumber)
		{
			FilePath = filePath;
			m_ToothNumber = toothNumber;
		}

		public int ToothNumber
		{
            set { m_ToothNumber = value; }
			get { return m_ToothNumber; }
		}

		public CollarMetaData CollarInfo
		{
			get { return m_CollarInfo; }
			set { m_CollarInfo = value; }
		}
	}
}
