/*
 * Holds the state of one design job: its surfaces, library and data paths, units, neighbours and
 * bite index, and tool and shrinkage settings. Most methods are event handlers that find a unit by
 * tooth number and move its UnitDetails status or flags. SetUnitStatus sets each unit's starting
 * status, and the handlers then step it between single and dual prep and between primary,
 * secondary and dual margin states. Several steps branch on HasFullWaxup, which reads the cached
 * FullWax property. WriteInciseInputFile hands the units to FileReaderWriter.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace DordeVio.Model
{
    public class InciseFile
    {
        private eInciseFileType m_fileType;
        public eInciseFileType FileType { get { return m_fileType; } set { m_fileType = value; } }
        /// <summary>
        /// Order matters: FullWax looks only at index 0 of this list.
        /// </summary>
        private List<Surface> m_Surfaces = new List<Surface>();
        public List<Surface> Surfaces { get { return m_Surfaces; } set { m_Surfaces = value; } }
        private string m_PinLibraryPath = "";

        public string PinLibraryPath
        {
            get { return m_PinLibraryPath; }
            set { m_PinLibraryPath = value; }
        }
        private Surface m_FullWax = null;
        /// <summary>
        /// The first surface is cached once it is found to be FullWax. The cache is not refreshed
        /// if Surfaces is later replaced or reordered. A null result is not cached, so the check
        /// runs again on each call until a match appears.
        /// </summary>
        public Surface FullWax { get { if (m_FullWax == null && m_Surfaces.Count >0 && m_Surfaces[0].SurfaceType == eSurfaceType.FullWax) m_FullWax = m_Surfaces[0]; return m_FullWax; } }

        private string	m_DataDirectory			= "";
        public string DataDirectory { get { return m_DataDirectory; } set { m_DataDirectory = value; } }
        private string	m_PonticLibraryPath		= "";
        public string PonticLibraryPath { get { return m_PonticLibraryPath; } set { m_PonticLibraryPath = value; } }
        private string	m_AnatomicalLibraryPath	= "";
        public string AnatomicalLibraryPath { get { return m_AnatomicalLibraryPath; } set { m_AnatomicalLibraryPath = value; } }
        private string	m_FrameworkReference	= "";
        public string FrameworkReference { get { return m_FrameworkReference; } set { m_FrameworkReference = value; } }
        private string	m_PrescriptionReference	= "";
        public string PrescriptionReference { get { return m_PrescriptionReference; } set { m_PrescriptionReference = value; } }
        private List<Unit> m_Units = new List<Unit>();
        public List<Unit> Units { get { return m_Units; } set { m_Units = value; } }
        private List<Neighbour> m_Neighbours = new List<Neighbour>();
        public List<Neighbour> Neighbours { get { return m_Neighbours; } set { m_Neighbours = value; } }
        private Neighbour m_BiteIndex = null;
        public Neighbour BiteIndex { get { return m_BiteIndex; } set { m_BiteIndex = value; } }
        private float	m_ToolDiameter			= 0;
        public float ToolDiameter { get { return m_ToolDiameter; } set { m_ToolDiameter = value; } }
        /// <summary>
        /// 1.0 is the starting value, so until it is set there is no scaling.
        /// </summary>
        private float	m_ShrinkageFactor		= 1.0F;
        public float ShrinkageFactor { get { return m_ShrinkageFactor; } set { m_ShrinkageFactor = value; } }
        /// <summary>
        /// Unlike the path strings above, this starts as null.
        /// </summary>
        private string	m_SaveFilePath;
        public string SaveFilePath { get { return m_SaveFilePath; } set { m_SaveFilePath = value; } }

		public Unit SelectedUnit
		{
            get
            {
                // Returns the first unit whose IsSelected is true, or null if there is none.
                return Units.Find(u => u.Details.IsSelected);
            }
		}
		
		public Unit ActiveUnit
		{
			get
			{
                // Returns the first active unit, or null if there is none.
                return Units.Find(u => u.Details.IsActive);
			}
		}

		private eDataDirectoryStatus
						m_DirectoryStatus;
		public eDataDirectoryStatus DataDirectoryStatus{ get { return m_DirectoryStatus; } set { m_DirectoryStatus = value; } }
        private string	m_OutputDataDirectory	= "";
        public string OutputDataDirectory { get { return m_OutputDataDirectory; } set { m_OutputDataDirectory = value; } }
        private string m_FileTemplateVersion		= string.Empty;
        public string FileTemplateVersion { get { return m_FileTemplateVersion; } set { m_FileTemplateVersion = value; } }
		
		//----- functions ------------------------------------------------------------

		public void WriteInciseInputFile(bool ofStrength)
        {
        	// The file name is fixed as "Bridge.rbf". The output directory and save path are
        	// passed as they stand, so they should be set before this is called.
        	FileReaderWriter.WriteFile(	m_OutputDataDirectory, m_SaveFilePath, "Bridge.rbf", m_Units ,ofStrength);
        }

        public void OrderUnits()
        {
			// List.Sort is not stable, so units that share a tooth number may swap places.
			m_Units.Sort(new SortUnitsByToothNumber());
        }

		public bool IsFileValid()
		{
			// A job is valid outright if it has no full wax or at most one unit.
			bool bIsValid = !HasFullWaxup() || m_Units.Count <= 1;

			// if it has full wax then check that there are no converted units , i.e. all units
			// are attached to their own surface file
			if (!bIsValid && m_Units.Count > 1)
			{
				bIsValid = true;
				foreach (Unit unit in m_Units)
				{
					// && binds tighter than ||, so a unit fails if it is neither a WaxupCoping nor
					// a WaxupPontic, or if it does not have exactly one surface. For example, full
					// wax with a WaxupCoping (1 surface) and a Pontic is invalid because of the
					// Pontic.
					if ( ( unit.Type != eUnitType.WaxupCoping && unit.Type != eUnitType.WaxupPontic
							|| unit.Surfaces.Count != 1)
						)
					{
						bIsValid = false;
						break;
					}
				}
			}

			return bIsValid;
		}

		public bool HasFullWaxup()
		{
            // Reading FullWax here also fills its cache.
            return !(this.FullWax == null);
		}

		public void SetUnitStatus()
		{
			// Maps each unit type to its starting status. Types not listed keep their current
			// status. Wax types start as SinglePrep when the job has full wax and as DualPrep
			// otherwise.
			foreach(Unit unit in this.Units)
			{
				switch(unit.Type)
				{
					case eUnitType.Coping:
					case eUnitType.AbutmentCoping:
					case eUnitType.AnatomicalCoping:
					case eUnitType.AnatomicalAbutmentCoping:
						unit.Details.Status = eUnitStatus.SinglePrep;
						break;
					case eUnitType.WaxupCoping:
					case eUnitType.AbutmentWaxupCoping:
					case eUnitType.FullWaxCoping:
					case eUnitType.FullWaxAbutmentCoping:
                    case eUnitType.ImplantLinkAbutment:
                        unit.Details.Status = this.HasFullWaxup() ? eUnitStatus.SinglePrep : eUnitStatus.DualPrep;
						break;
					case eUnitType.Pontic:
					case eUnitType.AnatomicalPontic:
						unit.Details.Status = eUnitStatus.Rigde;
						break;
					case eUnitType.WaxupPontic:
					case eUnitType.FullWaxPontic:
						unit.Details.Status = eUnitStatus.RidgeWithPonticTop;
						break;
					case eUnitType.CustomWaxAbutment:
					case eUnitType.CustomCADAbutment:
						unit.Details.Status = eUnitStatus.DualPrep;
						break;
				}
			}
		}

		/// <summary>
		/// Only the first unit with this tooth number is changed, and an unknown tooth number does
		/// nothing.
		/// </summary>
		public void OnCompleteUnit(int nToothNum)
		{
			Unit unit = this.Units.Find(u => u.ToothNumber == nToothNum);
			if (unit != null)
			{
				// IsComplete is set for every found unit, even for a type that the switch below
				// leaves with its old status.
				unit.Details.IsComplete = true;
				switch(unit.Type)
				{
					case eUnitType.Coping:
					case eUnitType.WaxupCoping:
					case eUnitType.AnatomicalCoping:
                    case eUnitType.ImplantLinkAbutment:
						unit.Details.Status = eUnitStatus.Coping;
						break;
					case eUnitType.Pontic:
					case eUnitType.WaxupPontic:
					case eUnitType.AnatomicalPontic:
						unit.Details.Status = eUnitStatus.Pontic;
						break;
					case eUnitType.CustomWaxAbutment:
                    case eUnitType.CustomCADAbutment:
                        unit.Details.Status = eUnitStatus.CustomAbutment;
                    break;
				}
			}
		}

		/// <summary>
		/// Clears IsComplete and returns the unit to its pre-completion working status. Copings go
		/// back to one margin, the wax, anatomical, implant link and custom abutment types go back
		/// to two margins, and pontics go back to ridge statuses.
		/// </summary>
		public void OnRejectUnit(int nToothNum)
		{
			Unit unit = this.Units.Find(u => u.ToothNumber == nToothNum);
			if (unit != null)
			{
				unit.Details.IsComplete = false;
				switch(unit.Type)
				{
					case eUnitType.Coping:
						unit.Details.Status = eUnitStatus.SinglePrepWithMargin;
						break;
					case eUnitType.WaxupCoping:
					case eUnitType.AnatomicalCoping:
                    case eUnitType.ImplantLinkAbutment:
                    case eUnitType.CustomWaxAbutment:
                    case eUnitType.CustomCADAbutment:
                         unit.Details.Status = eUnitStatus.DualPrepWithDualMargin;
						break;
					case eUnitType.Pontic:
						unit.Details.Status = eUnitStatus.Rigde;
						break;
					case eUnitType.WaxupPontic:
					case eUnitType.AnatomicalPontic:
						unit.Details.Status = eUnitStatus.RidgeWithPonticTop;
						break;
				}
			}
		}

		/// <summary>
		/// Adds a margin to the unit's status. A Coping always becomes SinglePrepWithMargin,
		/// whatever its current status.
		/// </summary>
		public void OnCreateMarginForUnit(int nToothNum, bool bIsPrimary)
		{
			Unit unit = this.Units.Find(u => u.ToothNumber == nToothNum);
			if (unit != null)
			{
				switch (unit.Type)
				{
					case eUnitType.Coping :
						unit.Details.Status = eUnitStatus.SinglePrepWithMargin;
						break;
					case eUnitType.WaxupCoping :
					case eUnitType.AnatomicalCoping :
                        case eUnitType.ImplantLinkAbutment:
					case eUnitType.CustomWaxAbutment :
                        case eUnitType.CustomCADAbutment:
                              // Both branches below apply the same transitions, so the result does
                              // not depend on full wax.
                              if (this.HasFullWaxup())
						    {
							// Primary margin: SinglePrep becomes SinglePrepWithMargin, DualPrep
							// becomes DualPrepWithPriMargin, and DualPrepWithSecMargin becomes
							// DualPrepWithDualMargin. Each new value fails the later checks, so at
							// most one step happens per call.
							if (bIsPrimary)
							{
								if (unit.Details.Status == eUnitStatus.SinglePrep)
									unit.Details.Status = eUnitStatus.SinglePrepWithMargin;
								if (unit.Details.Status == eUnitStatus.DualPrep)
									unit.Details.Status = eUnitStatus.DualPrepWithPriMargin;
								if (unit.Details.Status == eUnitStatus.DualPrepWithSecMargin)
									unit.Details.Status = eUnitStatus.DualPrepWithDualMargin;
							}
							else
							{
								// Secondary margin: DualPrep becomes DualPrepWithSecMargin, and
								// DualPrepWithPriMargin becomes DualPrepWithDualMargin. A
								// SinglePrep status is left unchanged.
								if (unit.Details.Status == eUnitStatus.DualPrep)
									unit.Details.Status = eUnitStatus.DualPrepWithSecMargin;
								if (unit.Details.Status == eUnitStatus.DualPrepWithPriMargin)
									unit.Details.Status = eUnitStatus.DualPrepWithDualMargin;
							}
						}
						else
						{
							if (bIsPrimary)
							{
								if (unit.Details.Status == eUnitStatus.SinglePrep)
									unit.Details.Status = eUnitStatus.SinglePrepWithMargin;
								if (unit.Details.Status == eUnitStatus.DualPrep)
									unit.Details.Status = eUnitStatus.DualPrepWithPriMargin;
								if (unit.Details.Status == eUnitStatus.DualPrepWithSecMargin)
									unit.Details.Status = eUnitStatus.DualPrepWithDualMargin;
							}
							else
							{
								if (unit.Details.Status == eUnitStatus.DualPrep)
									unit.Details.Status = eUnitStatus.DualPrepWithSecMargin;
								if (unit.Details.Status == eUnitStatus.DualPrepWithPriMargin)
									unit.Details.Status = eUnitStatus.DualPrepWithDualMargin;
							}
						}
						break;
				}
			}
		}

		/// <summary>
		/// Undoes OnCreateMarginForUnit. A Coping goes straight back to SinglePrep.
		/// </summary>
		public void OnDeleteMarginForUnit(int nToothNum, bool bIsPrimary)
		{
			Unit unit = this.Units.Find(u => u.ToothNumber == nToothNum);
			if (unit != null)
			{
				switch (unit.Type)
				{
					case eUnitType.Coping :
						unit.Details.Status = eUnitStatus.SinglePrep;
						break;
					case eUnitType.WaxupCoping :
					case eUnitType.AnatomicalCoping :
                        case eUnitType.ImplantLinkAbutment:
					case eUnitType.CustomWaxAbutment :
                        case eUnitType.CustomCADAbutment:
						// Removing the primary margin keeps any secondary margin; for example,
						// DualPrepWithDualMargin becomes DualPrepWithSecMargin.
						if (bIsPrimary)
						{
							if (unit.Details.Status == eUnitStatus.SinglePrepWithMargin)
									unit.Details.Status = eUnitStatus.SinglePrep;
							if (unit.Details.Status == eUnitStatus.DualPrepWithPriMargin)
								unit.Details.Status = eUnitStatus.DualPrep;
							if (unit.Details.Status == eUnitStatus.DualPrepWithDualMargin)
								unit.Details.Status = eUnitStatus.DualPrepWithSecMargin;
						}
						else
						{
							// Removing the secondary margin keeps any primary margin; for example,
							// DualPrepWithDualMargin becomes DualPrepWithPriMargin.
							if (unit.Details.Status == eUnitStatus.DualPrepWithSecMargin)
								unit.Details.Status = eUnitStatus.DualPrep;
							if (unit.Details.Status == eUnitStatus.DualPrepWithDualMargin)
								unit.Details.Status = eUnitStatus.DualPrepWithPriMargin;
						}
						break;
				}
			}
		}

		public void OnVisibilityChanged(eDentalElement eElement, bool bVal)
		{
		}

		public void OnActivateDesignView()
		{
			// ActiveUnit runs a fresh search on each read. Only the first active unit is cleared,
			// so if two units are active, the second stays active.
			if (ActiveUnit != null)
			{
				ActiveUnit.Details.IsActive= false;
			}
		}

		public void OnLockUnit(int nToothNum)
		{
			Unit unit = this.Units.Find(u => u.ToothNumber == nToothNum);
			if (unit != null)
			{
				unit.Details.IsLocked = true;
			}
		}

		public void OnUnlockUnit(int nToothNum)
		{
			Unit unit = this.Units.Find(u => u.ToothNumber == nToothNum);
			if (unit != null)
			{
				// Unlocking also clears IsComplete, so the unit has to be completed again.
				unit.Details.IsLocked	= false;
				unit.Details.IsComplete = false;
			}
		}

		public void OnLoadWaxPreparation(int nToothNum)
		{
			Unit unit = this.Units.Find(u => u.ToothNumber == nToothNum);
			if (unit != null)
			{
				// With full wax, loading a wax prep locks the unit. OnDeleteWaxPreparation unlocks
				// it again.
				if (this.HasFullWaxup())
					unit.Details.IsLocked = true;

				// The single prep status moves to its dual counterpart, and an existing margin is
				// carried over as the primary margin. Other statuses are left unchanged.
				switch (unit.Details.Status)
				{
					case eUnitStatus.SinglePrep :
						unit.Details.Status = eUnitStatus.DualPrep;
						break;
					case eUnitStatus.SinglePrepWithMargin :
						unit.Details.Status = eUnitStatus.DualPrepWithPriMargin;
						break;
				}
			}
		}

		public void OnDeleteWaxPreparation(int nToothNum)
		{
			Unit unit = this.Units.Find(u => u.ToothNumber == nToothNum);
			if (unit != null)
			{
				if (this.HasFullWaxup())
					unit.Details.IsLocked = false;

				// Going back to single prep drops any secondary margin. DualPrepWithSecMargin
				// becomes plain SinglePrep, and DualPrepWithDualMargin keeps only its primary
				// margin as SinglePrepWithMargin.
				switch (unit.Details.Status)
				{
					case eUnitStatus.DualPrep :
						unit.Details.Status = eUnitStatus.SinglePrep;
						break;
					case eUnitStatus.DualPrepWithPriMargin :
						unit.Details.Status = eUnitStatus.SinglePrepWithMargin;
						break;
					case eUnitStatus.DualPrepWithSecMargin :
						unit.Details.Status = eUnitStatus.SinglePrep;
						break;
					case eUnitStatus.DualPrepWithDualMargin :
						unit.Details.Status = eUnitStatus.SinglePrepWithMargin;
						break;
				}
			}
		}

		public void OnDeletePontic(int nToothNum)
		{
			// Puts the pontic back to its ridge status. IsComplete and IsLocked are left as they
			// are.
			Unit unit = this.Units.Find(u => u.ToothNumber == nToothNum);
			if (unit != null)
			{
				switch(unit.Type)
				{
					case eUnitType.Pontic:
							unit.Details.Status = eUnitStatus.Rigde;
						break;
					case eUnitType.WaxupPontic:
					case eUnitType.AnatomicalPontic:
							unit.Details.Status = eUnitStatus.RidgeWithPonticTop;
						break;
				}
			}
		}
    }
}
