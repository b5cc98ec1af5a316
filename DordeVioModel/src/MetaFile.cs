/*
 * Gathers the parts described by one meta file into typed lists, plus an optional partition set,
 * an optional RIB entry and a version number. CollarMetaData is a small value type a margin line
 * carries for its collar section range and size. The two classification methods decide the kind of
 * file from which parts are present.
 */
using System.Collections.Generic;

namespace DordeVio.Model
{
	/// <summary>
	/// A default CollarMetaData, such as an unassigned field, has a null index list, so
	/// IsCollarInfoValid is false and the indexer throws NullReferenceException until the
	/// constructor has run.
	/// </summary>
	public struct CollarMetaData
	{
		private int m_nFirstSectionIndex;
		private int m_nLastSectionIndex;
		private float m_fHeight;
		private float m_fWidth;
		private List<int> m_ListOfCollarIndices;

		public CollarMetaData(int nFirstIndex, int nLastIndex, float fHeight, float fWidth)
		{
			m_nFirstSectionIndex = nFirstIndex;
			m_nLastSectionIndex = nLastIndex;
			m_fHeight = fHeight;
			m_fWidth = fWidth;
			// Position 0 holds the first section index and position 1 the last, which is what the
			// indexer reads back.
			m_ListOfCollarIndices = new List<int>(3);
			m_ListOfCollarIndices.Add(m_nFirstSectionIndex);
			m_ListOfCollarIndices.Add(m_nLastSectionIndex);
		}

		public bool IsCollarInfoValid
		{
			get
			{
				// Example: (3, 9, 1.5f, 0f) is invalid because the width is zero; -1 in either
				// index also marks the info as missing.
				return(
					m_ListOfCollarIndices != null &&
					m_nFirstSectionIndex != -1 &&
					m_nLastSectionIndex != -1 &&
					m_fHeight != 0 &&
					m_fWidth != 0
					);
			}
		}

		public int this[int i]
		{
			get
			{
				return m_ListOfCollarIndices[i];
			}
		}

		public float Height
		{
			get { return m_fHeight; }
		}

		public float Width
		{
			get { return m_fWidth; }
		}
	}

	public class MetaFile
	{
		/// <summary>
		/// Every list starts empty rather than null, but the setters accept any list, including
		/// null.
		/// </summary>
		List<MetaCoping> m_Copings = new List<MetaCoping>();
        List<MetaCustomAbutment> m_CustomAbutments = new List<MetaCustomAbutment>();
		List<MetaConnector> m_Connectors = new List<MetaConnector>();
		List<MetaPontic> m_Pontics = new List<MetaPontic>();
		List<MetaMarginLine> m_MarginLines = new List<MetaMarginLine>();
		MetaPartitionSet m_PartitionSet;
		MetaRIB m_RIB;
		List<MetaSurface> m_WaxSurfaces = new List<MetaSurface>();
		int m_FileVersion;

		public int FileVersion
		{
			get { return m_FileVersion; }
			set { m_FileVersion = value; }
		}
		public List<MetaCoping> Copings
		{
			get { return m_Copings; }
			set { m_Copings = value; }
		}
        public List<MetaConnector> Connectors
		{
			get { return m_Connectors; }
			set { m_Connectors = value; }
		}
        public List<MetaPontic> Pontics
		{
			get { return m_Pontics; }
			set { m_Pontics = value; }
		}
        public List<MetaMarginLine> MarginLines
		{
			get { return m_MarginLines; }
			set { m_MarginLines = value; }
		}

		public MetaRIB RIB
		{
			get { return m_RIB; }
			set { m_RIB = value; }
		}

		public MetaPartitionSet PartitionSet
		{
			get { return m_PartitionSet; }
			set { m_PartitionSet = value; }
		}

		public List<MetaSurface> WaxSurfaces
		{
			get { return m_WaxSurfaces;}
			set { m_WaxSurfaces = value; }
		}
        public List<MetaCustomAbutment> CustomAbutments
        {
            get { return m_CustomAbutments; }
            set { m_CustomAbutments = value; }
        }

        public bool IsRIBFrameworkFile()
        {
            return (m_RIB == null) ? false : true;
        }
        /// <summary>
        /// Expects CustomAbutments to be non-null; returns true when at least one custom abutment
        /// is listed.
        /// </summary>
        public bool IsCustomAbutmentFile()
        {
            return (this.m_CustomAbutments.Count > 0) ? true : false;
        }
	}
}
