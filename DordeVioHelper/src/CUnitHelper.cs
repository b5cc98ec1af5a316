using System;
using System.Collections.Generic;
using System.Linq;

using DordeVio.Model;
using DordeVio.Mixed;

namespace DordeVio.Helper
{
	/// <summary>
	/// Helper Class containing all the tooth-level functions
	/// </summary>
	/// CLASS
	/// CLASS GROUP:	 N/A
	/// SUB SYSTEM:		case study - helpers
	/// MODULE:			casestudy
	/// MODULE GROUP:	case studies
	/// PURPOSE:	 To process all the specific tooth functionality as appropiate to the correct helper.
	/// Uses:
	///		inciserdesign.mixed - ProcessUnit() is the entry point.			
	internal class CUnitHelper
	{
		//Class Variables  
				private IProcessHelper m_ProcessHelper = null;
		//END CLASS VARIABLES

		public CUnitHelper(IProcessHelper processHelper)
		{
			m_ProcessHelper = processHelper;
		}

		#region HELPER SPECIFIC PROCESS FUNCTIONS
		//These process functions are switched within the main process function
		//and cater for different Process Helpers situations

		/// <summary>
		///	Process Standard Prep
		/// Called if and when the tooth type is a Standard Prep and the Standard prep helper is 
		/// the active helper
		/// </summary>
		private void ProcessStandardPrep(Unit unit)
		{
			InciseCAD inciseCAD = InciseCAD.InciseCADInterface();

			if (inciseCAD == null)
			{
				throw new InciseException(eExceptionReason.eNoInciseCAD);
			}

			InciseFile incisefile = inciseCAD.GetInciseFile();
			if (incisefile == null)
			{
				throw new InciseException(eExceptionReason.eNoInciseFile);
			}
			switch (unit.Details.Status)
			{
				case eUnitStatus.eUnit_NotLoaded:
					{
						m_ProcessHelper.FireOnNextControlProps(ControlProperty.Disable);
						break;
					}
				case eUnitStatus.eUnit_LoadedInColour:
					{
						GenerateCopingOrLoadNextTooth(unit);
						break;
					}
				case eUnitStatus.eUnit_CopingPlaced:
					{
						if (incisefile.ActiveUnit != null)
						{
							int activeID = inciseCAD.GetNextIncompletePrepToothNum(incisefile.ActiveUnit.ToothNumber);
							ActivateMarginView(activeID);
						}
						break;
					}
				default:
					{
						break;
					}
			}//switch unit status
		}

		/// <summary>
		///	Process Standard Wax Prep
		/// Called if and when the tooth type is a Standard Wax Prep and the Fell Wax helper
		/// is the active helper
		/// </summary>
		private void ProcessStandardWaxPrep(Unit unit)
		{
			InciseCAD inciseCAD = InciseCAD.InciseCADInterface();

			if (inciseCAD == null)
			{
				throw new InciseException(eExceptionReason.eNoInciseCAD);
			}
			IMarginProcess iMarginProcess = inciseCAD.GetMarginProcess();
			if (iMarginProcess == null)
			{
				throw new InciseException(eExceptionReason.eNoIMarginProcess);
			}
			switch (unit.Details.Status)
			{
				case eUnitStatus.eUnit_ChewingSurfaceAdded:
					{
						// A file whose only unit is a hollow hybrid prep counts as an implant link
						// abutment. Its coping is generated at once, skipping the design view and
						// margin customisation checks in GenerateCopingOrLoadNextTooth.
						if (IsImplantLinkAbutment())
						{
							iMarginProcess.GenerateCoping(unit.ToothNumber);
						}
						else
						{
							GenerateCopingOrLoadNextTooth(unit);
						}
						break;
					}
                case eUnitStatus.eUnit_SecondaryCreated:
                    {
						GenerateCopingOrLoadNextTooth(unit);
						break;
                    }
				case eUnitStatus.eUnit_CopingPlaced:
					{
						int nID = inciseCAD.GetNextIncompletePrepToothNum(unit.ToothNumber);
						ActivateMarginView(nID);

						break;
					}
				default:
					{
						break;
					}
			}//switch unit status
		}

		/// <summary>
		///	Process Full Wax Prep
		/// Called if and when the tooth type is a Full Wax Prep and the Fell Wax helper
		/// is the active helper
		/// </summary>
		private void ProcessFullWaxPrep(Unit unit)
		{
			InciseCAD inciseCAD = InciseCAD.InciseCADInterface();

			if (inciseCAD == null)
			{
				throw new InciseException(eExceptionReason.eNoInciseCAD);
			}
			IMarginProcess iMarginProcess = inciseCAD.GetMarginProcess();
			if (iMarginProcess == null)
			{
				throw new InciseException(eExceptionReason.eNoIMarginProcess);
			}
			switch (unit.Details.Status)
			{
				case eUnitStatus.eUnit_NotLoaded:
					{
						m_ProcessHelper.FireOnNextControlProps(ControlProperty.Disable);
						break;
					}
				case eUnitStatus.eUnit_LoadedInColour:
					{
						
						inciseCAD.ActivateDesignProcess();
						break;
					}
				case eUnitStatus.eUnit_FullWaxAdded:
					{
						m_ProcessHelper.FireOnNextControlProps(ControlProperty.Disable);

						break;
					}
				case eUnitStatus.eUnit_SecondaryCreated:
					{
						iMarginProcess.SetActiveSketchingUnit(eSurfaceType.eChewingSurface);
						break;
					}
				case eUnitStatus.eUnit_ChewingSurfaceAdded:
					{
						iMarginProcess.GenerateCoping(unit.ToothNumber);
						break;
					}
				case eUnitStatus.eUnit_CopingPlaced:
					{
						int nID = inciseCAD.GetNextIncompletePrepToothNum(unit.ToothNumber);
						// The next tooth's margin view opens only when its margin line is loaded.
						// Otherwise the design process is activated.
						if (iMarginProcess.IsMarginLineLoaded(nID))
						{
							ActivateMarginView(nID);
						}
						else
						{
							inciseCAD.ActivateDesignProcess();
						}
						break;
					}
				default:
					{
						break;
					}
			}//switch unit status
		}

		/// <summary>
		///	Process Custom Wax Abutment
		/// Called if and when the tooth type is a Custom Wax Abutment and the Custom Wax helper
		/// is the active helper
		/// </summary>
		private void ProcessCustomWaxAbutment(Unit unit)
		{
            InciseCAD inciseCAD = InciseCAD.InciseCADInterface();

            if (inciseCAD == null)
            {
                throw new InciseException(eExceptionReason.eNoInciseCAD);
            }
            IMarginProcess iMarginProcess = inciseCAD.GetMarginProcess();
            if (iMarginProcess == null)
            {
                throw new InciseException(eExceptionReason.eNoIMarginProcess);
            }

            switch (unit.Details.Status)
            {
                // A custom wax abutment must already hold full wax before this helper handles it.
                // Earlier stages, and any status not listed, count as a helper/status mismatch and
                // throw.
                case eUnitStatus.eUnit_LoadedInColour:
                case eUnitStatus.eUnit_NotLoaded:
                case eUnitStatus.eUnit_CoronalWaxAdded:
                {
                    throw new InciseException(eExceptionReason.eProcessHelperStatusErr);
                }

                // Full wax with no secondary margin yet needs no action here.
                case eUnitStatus.eUnit_FullWaxAdded:
                {
                    break;
                }

                case eUnitStatus.eUnit_SecondaryCreated:
                {
                    iMarginProcess.SetActiveSketchingUnit(eSurfaceType.eChewingSurface);
                    break;
                }

                case eUnitStatus.eUnit_ChewingSurfaceAdded:
                {
                    inciseCAD.GenerateCustomWaxAbutment(unit.ToothNumber);
                    break;
                }

                case eUnitStatus.eUnit_CopingCustomised:
                {
                    //To deal with the situation where the unit is re-generated after being
                    // de-generated. Go to design process so that the object doesn't snap 
                    //to the margin.
                    inciseCAD.ActivateDesignProcess();
                    break;
                }
                    
                default:
                {
                    throw new InciseException(eExceptionReason.eProcessHelperStatusErr);
                }
            }
		}

		/// <summary>
		///	Process Anatomical Standard Prep
		/// Called if and when the tooth type is a Anatomical Standard Prep and the Anatomical helper
		/// is the active helper
		/// </summary>
		private void ProcessAnatomicalStdPrep(Unit unit)
		{
			InciseCAD inciseCAD = InciseCAD.InciseCADInterface();

			if (inciseCAD == null)
			{
				throw new InciseException(eExceptionReason.eNoInciseCAD);
			}
			IMarginProcess iMarginProcess = inciseCAD.GetMarginProcess();
			if (iMarginProcess == null)
			{
				throw new InciseException(eExceptionReason.eNoIMarginProcess);
			}
			switch (unit.Details.Status)
			{
				case eUnitStatus.eUnit_CopingPlaced:
					{
						int nID = inciseCAD.GetNextIncompletePrepToothNum(unit.ToothNumber);
						ActivateMarginView(nID);
						break;
					}
				case eUnitStatus.eUnit_NotLoaded:
					{
						ActivateMarginView(unit.ToothNumber);
						break;
					}
				case eUnitStatus.eUnit_LoadedInColour:
					{
						GenerateCopingOrLoadNextTooth(unit);
						break;
					}
				default:
					{
						break;
					}
			}//switch unit status
		}

		/// <summary>
		///	Process Anatomical Standard Wax Prep
		/// Called if and when the tooth type is a Anatomical Standard Wax Prep and the Anatomical helper
		/// is the active helper
		/// </summary>
		private void ProcessAnatomicalStdWaxPrep(Unit unit)
		{
			InciseCAD inciseCAD = InciseCAD.InciseCADInterface();

			if (inciseCAD == null)
			{
				throw new InciseException(eExceptionReason.eNoInciseCAD);
			}
			IMarginProcess iMarginProcess = inciseCAD.GetMarginProcess();
			if (iMarginProcess == null)
			{
				throw new InciseException(eExceptionReason.eNoIMarginProcess);
			}
			switch (unit.Details.Status)
			{
				case eUnitStatus.eUnit_CopingPlaced:
					{
						int nID = inciseCAD.GetNextIncompletePrepToothNum(unit.ToothNumber);
						ActivateMarginView(nID);
						break;
					}
				case eUnitStatus.eUnit_CoronalWaxAdded:
				case eUnitStatus.eUnit_FullWaxAdded:
					{
						ActivateMarginView(unit.ToothNumber);
						break;
					}
				case eUnitStatus.eUnit_SecondaryCreated:
				case eUnitStatus.eUnit_ChewingSurfaceAdded:
					{
						GenerateCopingOrLoadNextTooth(unit);
						break;
					}
				default:
					{
						break;
					}
			}//switch unit status
		}

		/// <summary>
		///	Process Anatomical Prep
		/// Called if and when the tooth type is a Anatomical Prep and the Anatomical Prep helper
		/// is the active helper
		/// </summary>
		private void ProcessAnatomicalPrep(Unit unit)
		{
			InciseCAD inciseCAD = InciseCAD.InciseCADInterface();

			if (inciseCAD == null)
			{
				throw new InciseException(eExceptionReason.eNoInciseCAD);
			}
			IMarginProcess iMarginProcess = inciseCAD.GetMarginProcess();
			if (iMarginProcess == null)
			{
				throw new InciseException(eExceptionReason.eNoIMarginProcess);
			}
			switch (unit.Details.Status)
			{
                // eUnit_LoadedInColour is treated like eUnit_CopingPlaced here: both move the view
                // to the next incomplete prep tooth rather than generating a coping.
                case eUnitStatus.eUnit_LoadedInColour:
				case eUnitStatus.eUnit_CopingPlaced:
					{
						int nID = inciseCAD.GetNextIncompletePrepToothNum(unit.ToothNumber);
						ActivateMarginView(nID);

						break;
					}
				// Units not loaded yet, or still at a wax stage, stay on their own margin view so
				// the margin line can be finished.
				case eUnitStatus.eUnit_NotLoaded:
				case eUnitStatus.eUnit_CoronalWaxAdded:
				case eUnitStatus.eUnit_FullWaxAdded:
					{
						ActivateMarginView(unit.ToothNumber);
						break;
					}
				case eUnitStatus.eUnit_ChewingSurfaceAdded:
				case eUnitStatus.eUnit_SecondaryCreated:
					{
						GenerateCopingOrLoadNextTooth(unit);
						break;
					}
				default:
					{
						break;
					}
			}//switch unit status
		}

		/// <summary>
		///	Process Anatomical Pontic
		/// Called if and when the tooth type is a Anatomical Pontic and the Anatomical helper
		/// is the active helper
		/// </summary>
		private void ProcessAnatomicalPontic(Unit unit)
		{
			int toothNumber = unit.ToothNumber;

			InciseCAD inciseCAD = InciseCAD.InciseCADInterface();

			if (inciseCAD == null)
			{
				throw new InciseException(eExceptionReason.eNoInciseCAD);
			}
			IDesignProcess iDP = inciseCAD.GetDesignProcess();
			if (iDP == null)
			{
				throw new InciseException(eExceptionReason.eNoIDesignProcess);
			}

			InciseFile incisefile = inciseCAD.GetInciseFile();
			if (incisefile == null)
			{
				throw new InciseException(eExceptionReason.eNoInciseFile);
			}

			#region Added as bug #755 fix
			// Pontics are generated only after an anatomical surface exists and every prep tooth
			// is complete; otherwise the workflow goes back to the next unfinished prep tooth's
			// margin view.
			if (inciseCAD.IsAnyAnatomicalSurfacePlaced() && AreAllPrepTeethComplete())
			{
				// Counts the incomplete anatomical pontics once, then generates that many times.
				// Each pass asks GetIncompleteAnatomicalPonticToothNumber afresh, so a selected
				// incomplete pontic is taken first and each generated pontic should drop out of
				// the next lookup; the list itself is used only for its count.
				List<Unit> incompletePontics = incisefile.Units.FindAll(u => (u.Type == eUnitType.ePonticAnatomical && !u.Details.IsComplete));
				for (int i = 0; i < incompletePontics.Count; i++)
				{
					iDP.GenerateAnatomicalPontic(GetIncompleteAnatomicalPonticToothNumber());  
				}

				m_ProcessHelper.FireOnPonticToolsControlProps(ControlProperty.Enable);

				// The Next control is disabled only when preps are complete and every non-prep
				// unit has reached eUnit_PonticDegenerated, as AreAllTeethComplete requires.
				if (AreAllTeethComplete())
				{
					m_ProcessHelper.FireOnNextControlProps(ControlProperty.Disable);
				}
			}
			else
			{
				int activeId = inciseCAD.GetNextIncompletePrepToothNum(toothNumber);
				// -1 means there is no further incomplete prep tooth, and a result equal to this
				// pontic's own number would reload the same view, so both cases leave the view as
				// it is.
				if (activeId != -1 && activeId != toothNumber)
				{
                    if (!IsUnitComplete(activeId))
                    {
                        ActivateMarginView(activeId);
                    }
                }
            }
			#endregion Added as bug #755 fix
		}

		/// <summary>
		///	Process Anatomical Standard Pontic
		/// Called if and when the tooth type is a Anatomical Standard Pontic and the anatomical helper
		/// is the active helper
		/// </summary>
		private void ProcessAnatomicalStdPontic(Unit unit)
		{
            #region Added as bug #755 fix
            ProcessAnatomicalStdOrWaxPontic(unit);
            #endregion Added as bug #755 fix
		}

		/// <summary>
		///	Process Anatomical Standard Wax Pontic
		/// Called if and when the tooth type is a Anatomical Standard Wax Pontic and the anatomical helper
		/// is the active helper
		/// </summary>
		private void ProcessAnatomicalStdWaxPontic(Unit unit)
		{
            #region Added as bug #755 fix
            ProcessAnatomicalStdOrWaxPontic(unit);
            #endregion Added as bug #755 fix
		}

        #region Added as bug #755 fix
        private void ProcessAnatomicalStdOrWaxPontic(Unit unit)
        {
            InciseCAD inciseCAD = InciseCAD.InciseCADInterface();

            if (inciseCAD == null)
            {
                throw new InciseException(eExceptionReason.eNoInciseCAD);
            }

            int activeId = inciseCAD.GetNextIncompletePrepToothNum(unit.ToothNumber);
            // Same guard as in ProcessAnatomicalPontic: -1 or the pontic's own number means there
            // is no other tooth to move to.
            if (activeId != -1 && activeId != unit.ToothNumber)
            {
                Unit activeUnit = GetUnit(activeId);
                // GetUnit returns null when no unit has this tooth number, so activeId is expected
                // to be a tooth number that exists in the file.
                if (!activeUnit.Details.IsComplete)
                {
                    ActivateMarginView(activeId);
                }
            }
        }
        #endregion Added as bug #755 fix

		#endregion HELPER SPECIFIC PROCESS FUNCTIONS


		#region COMMON PROCESS FUNCTIONS

		/// <summary>
		///	Generate Coping Or Load Next Tooth 
		///	To generate the coping at the current unit or start the margin proces loading on 
		///  the next tooth.
		/// Called from different helpers as appropiate
		/// </summary>
		private void GenerateCopingOrLoadNextTooth(Unit unit)
		{
			InciseCAD inciseCAD = InciseCAD.InciseCADInterface();

			if (inciseCAD == null)
			{
				throw new InciseException(eExceptionReason.eNoInciseCAD);
			}
			IMarginProcess imp = inciseCAD.GetMarginProcess();
			if (imp == null)
			{
				throw new InciseException(eExceptionReason.eNoIMarginProcess);
			}
			IDesignProcess ids = inciseCAD.GetDesignProcess();
			if (ids == null)
			{
				throw new InciseException(eExceptionReason.eNoIDesignProcess);
			}

			//When user is in Design view
			if (ids.IsActiveProcess() && AreAllPrimaryMarginLinesLoaded())
			{
				//Generate coping directly even if its an anatomical prep tooth type
				imp.GenerateCoping(unit.ToothNumber);
				m_ProcessHelper.FireOnGenerateCopingControlProps(ControlProperty.Disable);
			}
			else if (m_ProcessHelper.IsMarginViewCustomised && AreAllPrimaryMarginLinesLoaded())
			{
				if (CanGenerateCoping(unit.ToothNumber))
				{
					imp.GenerateCoping(unit.ToothNumber);
					m_ProcessHelper.FireOnGenerateCopingControlProps(ControlProperty.Disable);
				}
				else if (unit.Details.Status == eUnitStatus.eUnit_SecondaryCreated)
				{
					//If the customised Chewing surface is activated from invalid state it should activate correctly.
					imp.SetActiveSketchingUnit(eSurfaceType.eChewingSurface);
				}
			}
			else
			{
				// When neither branch applies, the workflow moves to the next incomplete prep
				// tooth's margin view instead of generating anything for this unit.
				int nID = inciseCAD.GetNextIncompletePrepToothNum(unit.ToothNumber);
				ActivateMarginView(nID);
			}
		}

		/// <summary>
		///	Process Unit
		/// Called by the margin proces module for any unit that requires some sort 
		/// of preparation e.g. margin line, waxadded, coping placed, anatomical placed etc
		/// switches the process depending on the type of helper that is active and the
		/// tooth type
		/// </summary>
		public void ProcessUnit(int nToothNum)
		{
			// The implant helper ignores per-tooth processing completely. ActivateMarginView
			// repeats the same check for calls that reach it by other paths.
			if (m_ProcessHelper.Type == eHelperType.ImplantHelper)
			{
				return;
			}

			InciseCAD inciseCAD = InciseCAD.InciseCADInterface();
			if (inciseCAD == null)
			{
				throw new InciseException(eExceptionReason.eNoInciseCAD);
			}
			InciseFile incisefile = inciseCAD.GetInciseFile();
			if (incisefile == null)
			{
				throw new InciseException(eExceptionReason.eNoInciseFile);
			}

			// A tooth number with no matching unit is silently ignored.
			Unit unit = GetUnit(nToothNum);
			if (unit != null)
			{
				eUnitType type = unit.Type;

				switch (type)
				{
					case eUnitType.ePrep:
						{
							switch (m_ProcessHelper.Type)
							{
								case eHelperType.StandardHelper:
									{
										ProcessStandardPrep(unit);
										break;
									}
								case eHelperType.AnatomicalHelper:
									{
										ProcessAnatomicalStdPrep(unit);
										break;
									}
								// Prep types under any helper not listed are a configuration error
								// and throw rather than being left unprocessed.
								default:
									throw new InciseException(eExceptionReason.eProcessHelperStatusErr);
							}
							break;
						}
					case eUnitType.ePrepAnatomical:
						{
							ProcessAnatomicalPrep(unit);
							break;
						}
					case eUnitType.ePrepWax:
					case eUnitType.ePrepHollowHybrid:
						{
							switch (m_ProcessHelper.Type)
							{
								case eHelperType.StandardHelper:
									{
										ProcessStandardWaxPrep(unit);
										break;
									}
								case eHelperType.AnatomicalHelper:
									{
										ProcessAnatomicalStdWaxPrep(unit);
										break;
									}
								case eHelperType.FullWaxHelper:
									{
										ProcessFullWaxPrep(unit);
										break;
									}
								default:
									throw new InciseException(eExceptionReason.eProcessHelperStatusErr);
							}
							break;
						}
					case eUnitType.ePonticArch:
						{
							switch (m_ProcessHelper.Type)
							{
								// With the standard helper, arch pontics need no per-tooth step.
								case eHelperType.StandardHelper:
									{
										break;
									}
								case eHelperType.AnatomicalHelper:
									{
										ProcessAnatomicalStdPontic(unit);
										break;
									}
								default:
									throw new InciseException(eExceptionReason.eProcessHelperStatusErr);
							}
							break;
						}
					case eUnitType.ePonticAnatomical:
						{
							ProcessAnatomicalPontic(unit);
							break;
						}
					case eUnitType.ePonticFullWax:
						{
							switch (m_ProcessHelper.Type)
							{
								case eHelperType.StandardHelper:
                                case eHelperType.FullWaxHelper:
                                {
									break;
								}
								case eHelperType.AnatomicalHelper:
								{
									ProcessAnatomicalStdWaxPontic(unit);
									break;
								}
								default:
									throw new InciseException(eExceptionReason.eProcessHelperStatusErr);
							}
							break;
						}
					case eUnitType.ePrepWaxAbutment:
						{
							// Wax abutments are only valid under the custom wax abutment helper;
							// any other helper throws.
							if (m_ProcessHelper.Type == eHelperType.CustomWaxAbutmentHelper)
							{
								ProcessCustomWaxAbutment(unit);
							}
							else
							{
								throw new InciseException(eExceptionReason.eProcessHelperStatusErr);
							}

							break;
						}
					default:
						break;
				}//switch case
			}//end if (unit!=null)
		}
		#endregion COMMON PROCESS FUNCTIONS

		#region  UTILITY FUNCTIONS

		/// <summary>
		///	All Margin Lines Loaded?
		/// This function checks if the given tooth number has the full margin line loaded
		/// i.e. if all the 3 margin lines have been created
		/// Called from the margin proces modules FinishMarginProcess function 
		/// </summary>
		internal bool AreAllMarginLineLoaded(int nToothNumber)
		{
			Unit unit = GetUnit(nToothNumber);

            // Only eUnit_ChewingSurfaceAdded counts as loaded. Later stages such as
            // eUnit_CopingPlaced return false. The method throws if no unit has this tooth number.
            return unit.Details.Status == eUnitStatus.eUnit_ChewingSurfaceAdded;
		}

		/// <summary>
		///	Is Unit Complete?
		/// Called to check if the given tooth number unit is complete
		/// e.g for Anatomical - the chewing surface and the margin line
		///		Prep with Coping - all hidden units turned on and also at least 
		///							1 wax unit present 
		///		Prep with no coping - no wax/ colour unit present
		///		
		/// </summary>
		internal bool IsUnitComplete(int nToothNum)
		{
			bool bUnitComplete = false;
			Unit unit = GetUnit(nToothNum);
			if (unit != null)
				bUnitComplete = unit.Details.IsComplete;

			return bUnitComplete;
		}

		/// <summary>
		///	All Teeth Complete?
		/// Called to check if all the teeth units are complete
		/// </summary>
		internal bool AreAllTeethComplete()
		{
			bool bAllComplete = true;
			InciseCAD inciseCAD = InciseCAD.InciseCADInterface();
			InciseFile inciseFile = inciseCAD.GetInciseFile();

			//Check Units
			foreach (Unit unit in inciseFile.Units)
			{
				if (IsPrepUnit(unit.ToothNumber))
				{
					if (!IsUnitComplete(unit.ToothNumber))
					{
						bAllComplete = false;
						break;
					}
				}
				else if(unit.Details.Status != eUnitStatus.eUnit_PonticDegenerated)
				{
					bAllComplete = false;
					break;
				}
				
			}
			return bAllComplete;
		}

		/// <summary>
		///	Is Any Coping Generated?
		/// Called to check if any units have a generated coping
		/// </summary>
		internal bool IsAnyCopingGenerated()
		{
			bool bFoundCoping = false;
			InciseCAD inciseCAD = InciseCAD.InciseCADInterface();
			InciseFile inciseFile = inciseCAD.GetInciseFile();

			foreach (Unit unit in inciseFile.Units)
			{
				if (IsPrepUnit(unit.ToothNumber))
				{
					if (unit.Details.Status == eUnitStatus.eUnit_CopingPlaced)
					{
						bFoundCoping = true;
						break;
					}
				}
			}
			return bFoundCoping;
		}

		/// <summary>
		///	Has Anatomical Pontic?
		/// Called to check if any units are anatomical pontic
		/// </summary>
		internal bool HasAnatomicalPontic()
		{
			bool bHasPontic = false;
			InciseCAD inciseCAD = InciseCAD.InciseCADInterface();
			InciseFile inciseFile = inciseCAD.GetInciseFile();

			foreach (Unit unit in inciseFile.Units)
			{
				if (IsPonticUnit(unit.ToothNumber))
				{
					if (unit.Type == eUnitType.ePonticAnatomical)
					{
						bHasPontic = true;
						break;
					}
				}
			}
			return bHasPontic;
		}

		/// <summary>
		/// Are All Prep Teeth Complete
		/// Called to check if all the prep teeth units are complete
		/// </summary>
		internal bool AreAllPrepTeethComplete()
		{
			bool bAllComplete = true;
			InciseCAD inciseCAD = InciseCAD.InciseCADInterface();
			InciseFile inciseFile = inciseCAD.GetInciseFile();

			//Check Units
			foreach (Unit unit in inciseFile.Units)
			{
				if (!unit.Details.IsComplete)
				{
					if (unit.Type == eUnitType.ePrep || unit.Type == eUnitType.ePrepWax ||  
						unit.Type == eUnitType.ePrepAnatomical ||unit.Type == eUnitType.ePrepHollowHybrid ||
						unit.Type == eUnitType.ePrepWaxAbutment ||unit.Type == eUnitType.ePrepAbutment)
					{
						bAllComplete = false;
						break;
					}
				}
			}

			return bAllComplete;
		}

		/// <summary>
		///	Get Unit
		/// Called to all a Unit with the specified tooth number
		/// </summary>
		internal Unit GetUnit(int nToothNum)
		{
			InciseCAD inciseCAD = InciseCAD.InciseCADInterface();
			InciseFile incisefile = inciseCAD.GetInciseFile();
			// Returns null when no unit has this tooth number. If several units share a number,
			// the first one in file order is returned.
			return incisefile.Units.Find(u => nToothNum == u.ToothNumber);
		}

		/// <summary>
		///	Activate Margin View
		/// Called to all the specified tooth number and a different helpers
		/// </summary>
		internal void ActivateMarginView(int nToothNum)
		{
			#region Added as bug #755 fix
			if (m_ProcessHelper.Type != eHelperType.ImplantHelper)
			{
				InciseCAD inciseCad = InciseCAD.InciseCADInterface();
				inciseCad.ActivateMarginProcess(nToothNum);
				// Resets the customised flag so GenerateCopingOrLoadNextTooth does not treat the
				// newly loaded margin view as customised.
				m_ProcessHelper.IsMarginViewCustomised = false;
			}
			#endregion Added as bug #755 fix
		}

		/// <summary>
		///	Is Prep Unit
		/// Called to check if the specified tooth number is a Prep unit type
		/// </summary>
		internal bool IsPrepUnit(int nToothNum)
		{
			bool bIsPrepUnit = false;
			Unit unit = GetUnit(nToothNum);
			if (unit != null)
				bIsPrepUnit = (unit.Type == eUnitType.ePrep ||
							   unit.Type == eUnitType.ePrepAbutment ||
							   unit.Type == eUnitType.ePrepWax ||
							   unit.Type == eUnitType.ePrepAnatomical ||
							   unit.Type == eUnitType.ePrepWaxAbutment ||
							   unit.Type == eUnitType.ePrepHollowHybrid
							  );

			return bIsPrepUnit;
		}

		/// <summary>
		///	Is Pontic Unit
		/// Called to check if the specified tooth number is a pontic unit type
		/// </summary>
		internal bool IsPonticUnit(int nToothNum)
		{
			bool bIsPonticUnit = false;
			Unit unit = GetUnit(nToothNum);
			if (unit != null)
				bIsPonticUnit = (unit.Type == eUnitType.ePonticArch ||
								 unit.Type == eUnitType.ePonticFullWax ||
								 unit.Type == eUnitType.ePonticAnatomical
								);

			return bIsPonticUnit;
		}

		/// <summary>
		///	Has wax?
		/// Called to check if the specified tooth number is has wax, irrespective of the
		/// tooth type
		/// </summary>
		internal bool HasWax(int nToothNumber)
		{
			bool bHasWax = false;
			Unit unit = GetUnit(nToothNumber);

			if (unit != null)
				bHasWax = (unit.Details.Status == eUnitStatus.eUnit_CoronalWaxAdded ||
							unit.Details.Status == eUnitStatus.eUnit_FullWaxAdded ||
                            unit.Details.Status == eUnitStatus.eUnit_ChewingSurfaceAdded ||
                            unit.Details.Status == eUnitStatus.eUnit_SecondaryCreated
                           );

			return bHasWax;
		}

		/// <summary>
		///	Is Wax Prep?
		/// Called to check if the specified tooth number is a wax prep unit type
		/// </summary>
		internal bool IsWaxPrep(int nToothNumber)
		{
			bool bIsWaxPrep = false;
			Unit unit = GetUnit(nToothNumber);

			if (unit != null)
				bIsWaxPrep = (	unit.Type == eUnitType.ePrepWax ||
								unit.Type == eUnitType.ePrepWaxAbutment || 
								unit.Type == eUnitType.ePrepHollowHybrid ||
								unit.Type == eUnitType.ePrepAnatomical ||
								unit.Type == eUnitType.ePrepAbutment
							);

			return bIsWaxPrep;
		}

		/// <summary>
		///	Is Anatomical Unit?
		/// Called to check if the specified tooth number is an Anatomical unit type
		/// </summary>
		internal bool IsAnatomicalUnit(int nToothNumber)
		{
			bool bisAnatomical = false;
			Unit unit = GetUnit(nToothNumber);
			if (unit != null)
				bisAnatomical = unit.Type == eUnitType.ePonticAnatomical || unit.Type == eUnitType.ePrepAnatomical;

			return bisAnatomical;
		}

		/// <summary>
		///	Is Implant Link Abutment?
		/// Called to check if the active incisefile is a implant link abutment
		/// </summary>
		internal bool IsImplantLinkAbutment()
		{
			bool bisImplantLink = false;
			InciseCAD iCAD = InciseCAD.InciseCADInterface();
            if (iCAD == null)
            {
                throw new InciseException(eExceptionReason.eNoInciseCAD);
            }
			InciseFile incisefile = iCAD.GetInciseFile();
            if (incisefile == null)
            {
                throw new InciseException(eExceptionReason.eNoInciseFile);
            }
			// This is true only when the file holds exactly one unit and that unit is a hollow
			// hybrid prep.
			if (incisefile.Units.Count.Equals(1) &&
				incisefile.Units[0].Type == eUnitType.ePrepHollowHybrid)
			{
				bisImplantLink = true;
			}
			return bisImplantLink;
		}

		/// <summary>
		///	Is Custom Abutment?
		/// Called to check if the specified tooth number is a Custom Abutment unit type
		/// </summary>
		internal bool IsCustomAbutment(int nToothNumber)
		{
			bool bIsCustomAbutment = false;
			Unit unit = GetUnit(nToothNumber);

			if (unit != null)
				bIsCustomAbutment = (unit.Type == eUnitType.ePrepAbutment ||
									unit.Type == eUnitType.ePrepWaxAbutment
									);
			return bIsCustomAbutment;
		}

		/// <summary>
		///	Can Generate Coping?
		/// Checks if the specified tooth number can generate coping
		/// </summary>
		internal bool CanGenerateCoping(int nToothNumber)
		{
			bool bCanGenerateCoping = false;
			Unit unit = GetUnit(nToothNumber);
			
			// The method throws if no unit has this tooth number, because unit is used without a
			// null check.
			if (IsWaxPrep(nToothNumber))
			{
                bCanGenerateCoping = unit.Details.Status == eUnitStatus.eUnit_ChewingSurfaceAdded;
			}
			else
			{
				bCanGenerateCoping = unit.Details.Status == eUnitStatus.eUnit_LoadedInColour;
			}

			return bCanGenerateCoping;
		}

		/// <summary>
		///	Can Place Anatomical Surface?
		/// Checks if the active incisefile allows the placement of an anatomical surface.
		/// </summary>
		internal bool CanPlaceAnatomicalSurface()
		{
			
			bool bCanPlaceAnatomical = false;

			InciseCAD inciseCAD = InciseCAD.InciseCADInterface();
            if (inciseCAD == null)
            {
                throw new InciseException(eExceptionReason.eNoInciseCAD);
            }
			InciseFile incisefile = inciseCAD.GetInciseFile();
            if (incisefile == null)
            {
                throw new InciseException(eExceptionReason.eNoInciseFile);
            }
			if (!inciseCAD.IsAnyAnatomicalSurfacePlaced())
			{
						// An anatomical surface can be placed only once, and only after every prep
						// unit has its primary margin line loaded.
						bCanPlaceAnatomical = AreAllPrimaryMarginLinesLoaded();
			}
			else
			{
				bCanPlaceAnatomical = false;
			}

			return bCanPlaceAnatomical;
		}

		/// <summary>
		///	Get Incomplete Anatomical Pontic ToothNumber
		/// Gets an incomplete Anatomical pontic unit
		/// </summary>
		internal int GetIncompleteAnatomicalPonticToothNumber()
		{
			InciseFile incisefile = InciseCAD.InciseCADInterface().GetInciseFile();
			int ponticToothNum = -1;

			// The selected unit takes priority when it is an incomplete anatomical pontic.
			// Otherwise the first such unit in file order is used, and -1 means there is none.
			if (incisefile.SelectedUnit != null &&
				incisefile.SelectedUnit.Type == eUnitType.ePonticAnatomical &&
				!incisefile.SelectedUnit.Details.IsComplete)
			{
				ponticToothNum = incisefile.SelectedUnit.ToothNumber;
			}
			else
			{
				foreach (Unit unit in incisefile.Units)
				{
					if (unit.Type == eUnitType.ePonticAnatomical && !unit.Details.IsComplete)
					{
						ponticToothNum = unit.ToothNumber;
						break;
					}
				}
			}



			return ponticToothNum;
		}

		/// <summary>
		///	Check if all primary margin line unit are loaded.
		/// Checks if all the units have been loaded with their primary margin lines.
		/// </summary>
		internal bool AreAllPrimaryMarginLinesLoaded()
		{
			// Starts as false, so a file with no prep units returns false. Callers that gate
			// coping generation on this therefore never generate in that case.
			bool bAreAllLoaded = false;

			InciseCAD iCAD = InciseCAD.InciseCADInterface();
			InciseFile incisefile = iCAD.GetInciseFile();

			foreach (Unit unit in incisefile.Units)
			{
				if (unit.Type == eUnitType.ePrep || unit.Type == eUnitType.ePrepWax ||
					unit.Type == eUnitType.ePrepAnatomical || unit.Type == eUnitType.ePrepHollowHybrid ||
					unit.Type == eUnitType.ePrepAbutment || unit.Type == eUnitType.ePrepWaxAbutment)
				{
                    // The accepted statuses here are the stages from eUnit_LoadedInColour onwards.
                    // A prep unit still at eUnit_NotLoaded, or at a wax-only stage, makes the
                    // whole check fail.
                    if (unit.Details.Status == eUnitStatus.eUnit_LoadedInColour ||
                        unit.Details.Status == eUnitStatus.eUnit_SecondaryCreated ||
                        unit.Details.Status == eUnitStatus.eUnit_ChewingSurfaceAdded ||
                        unit.Details.Status == eUnitStatus.eUnit_CopingPlaced ||
                        unit.Details.Status == eUnitStatus.eUnit_CopingCustomised)
                    {
                        bAreAllLoaded = true;
                    }
					else
					{
						bAreAllLoaded = false;
						break;
					}
				}
			}

			return bAreAllLoaded;
		}

		internal void GenerateAllUnitsInDesignView()
		{
			#region Bug #4405 Anatomical Helper can only change the riser height if all prep teeth are complete.
			InciseCAD iCAD = InciseCAD.InciseCADInterface();
			if (iCAD == null)
			{
				throw new InciseException(eExceptionReason.eNoInciseCAD);
			}

			InciseFile incisefile = iCAD.GetInciseFile();
			if (incisefile == null)
			{
				throw new InciseException(eExceptionReason.eNoInciseFile);
			}

			//Make sure no custom margin lines are pending before generating coping.
			
			IMarginProcess iMarginProcess = iCAD.GetMarginProcess();
			// Secondary margin lines for every wax prep are created before the per-unit pass, so
			// units processed in that pass see their secondary margins already in place.
			iMarginProcess.CreateSecondaryMarginLineForAllWaxPrep();
			// Each incomplete prep unit goes through ProcessUnit, which can itself activate margin
			// or design views. The design process is activated after the loop so it is the stage
			// that ends up active.
			if (!AreAllPrepTeethComplete())
			{
				//Process all unit so that remaining waxadded unit are moved into position.
				foreach (Unit unit in incisefile.Units)
				{
					if (!unit.Details.IsComplete)
					{
						if (unit.Type == eUnitType.ePrepWax || unit.Type == eUnitType.ePrepAnatomical ||
							unit.Type == eUnitType.ePrepHollowHybrid || unit.Type == eUnitType.ePrep ||
							unit.Type == eUnitType.ePrepAbutment || unit.Type == eUnitType.ePrepWaxAbutment)
						{
								ProcessUnit(unit.ToothNumber);
						}
					}
				}
			}

			//Activate the design process stage so that user can change the riser height of the waxed up units.
			iCAD.ActivateDesignProcess();
			{
				switch (m_ProcessHelper.Type)
				{
					case eHelperType.AnatomicalHelper:
						{
							// Load the first uncomplete Anatomical pontic found, active or not
							int unitId = GetIncompleteAnatomicalPonticToothNumber();
							// -1 means there is no incomplete anatomical pontic, so nothing is
							// generated.
							if (unitId != -1)
							{
								Unit incompleteAnatomicalPonticUnit = GetUnit(unitId);
								ProcessAnatomicalPontic(incompleteAnatomicalPonticUnit);
							}
							break;
						}
					default:
						break;
				}
			}
			#endregion
		}   
		
		#endregion UTILITY FUNCTIONS

	}//end CLASS defination
}//end NAMESPACE defination
