/*
 * Holds one unit's design parameters, tooth and model identifiers, surfaces, pin position and
 * direction, and a UnitDetails object with its activity, selection and status. Because each On...
 * method compares the given tooth number with the unit's own, the same call can be sent to every
 * unit and each decides for itself. Selection is single-choice: a select call marks the matching
 * unit and clears the others, while a deselect call changes only the matching one.
 */
using System;
using System.Collections.Generic;

namespace DordeVio.Model
{
    public class Unit
    {
        private eUnitType           mType;
        private float               mCementSpacing;
        private float               mContactDistance;
        private float               mMarginCementSpace;
        private float               mWallThickness;
        private float               mBaseThickness;
        private int                 mToothNumber;
        private int                 mBaseModelID;
        private int                 mTopModelID;
        private float               m_AccessHoleDiameter; 
        private List<Surface>       mSurfaces = new List<Surface>();
        private float               mPinLocationX;
        private float               mPinLocationY;
        private float               mPinLocationZ;
        private float               mPinDirectionI;
        private float               mPinDirectionJ;
        private float               mPinDirectionK;
        private string              mStrFilePath;
        /// <summary>
        /// Details starts as a fresh UnitDetails so the handlers below can set its flags at once;
        /// assigning null through the setter would make them throw.
        /// </summary>
        private UnitDetails         m_unitDetails = new UnitDetails();


        public void OnActivateUnit(int nToothNum)
        {
            // Non-matching units get IsActive false as well, so broadcasting one tooth number
            // leaves only units with that number active.
            Details.IsActive = (nToothNum == this.ToothNumber);
        }

        public void OnSelectUnit(int nToothNum, eUnitType unitType)
        {
            // Example: units 11 and 12 both get OnSelectUnit(12, ...); unit 12 becomes selected
            // and unit 11 is cleared even if it was selected before.
            Details.IsSelected = nToothNum == this.ToothNumber;
        }
        
        public void OnDeselectUnit(int nToothNum, eUnitType unitType)
        {
            // Non-matching units keep their selection, unlike OnSelectUnit.
            if (nToothNum == this.ToothNumber)
                Details.IsSelected = false;
        }

        public void OnSelectSurface(int nToothNum, eSurfaceType surfaceType)
        {
            // Selecting a surface marks the whole unit by the same rule as OnSelectUnit.
            Details.IsSelected = nToothNum == this.ToothNumber;
        }

        public void OnDeselectSurface(int nToothNum, eSurfaceType surfaceType)
        {
            if (nToothNum == this.ToothNumber)
                Details.IsSelected = false;
        }        

        public void OnPlaceAnatatomicalSurf()
        {
            // Moves the status one step forward when an anatomical surface is placed: a coping
            // with a single prep and margin becomes a dual prep with primary margin, and a pontic
            // at the ridge stage gains a pontic top. Any other type or status is left unchanged.
            if(this.Type == eUnitType.AnatomicalCoping && this.Details.Status == eUnitStatus.SinglePrepWithMargin)
            {
                this.Details.Status = eUnitStatus.DualPrepWithPriMargin;
            }
            else if(this.Type == eUnitType.AnatomicalPontic && this.Details.Status == eUnitStatus.Rigde)
            {
                this.Details.Status = eUnitStatus.RidgeWithPonticTop;
            }
        }

        public float AccessHoleDiameter
        {
            get {return m_AccessHoleDiameter;}
            set {m_AccessHoleDiameter = value;}
        }
       
        public int TopModelID
        {
            get{return mTopModelID;}
            set{mTopModelID = value;}
        }
        
        public int BaseModelID
        {
            get{return mBaseModelID;}
            set{mBaseModelID = value;}
        }

        public eUnitType Type
        {
            get{return mType;}
            set{mType = value;}

        }

        public float CementSpacing
        {
            get{return mCementSpacing;}
            set{mCementSpacing = value;}
        }

        public float ContactDistance
        {
            get{return mContactDistance;}
            set{mContactDistance = value;}
        }

        public float MarginCementSpace
        {
            set{ mMarginCementSpace = value;}
            get{ return mMarginCementSpace;}
        }

        public float WallThickness
        {
            get{return mWallThickness;}
            set{mWallThickness = value;}
        }

        public float BaseThickness
        {
            get{return mBaseThickness;}
            set{mBaseThickness = value;}
        }

        public int ToothNumber
        {
            get{return mToothNumber;}
            set { mToothNumber = value; }
        }

        public List<Surface> Surfaces
        {
            get{return mSurfaces;}
            set{mSurfaces = value;}
        }
        /// <summary>
        /// The pin is kept as a point (X, Y, Z) and a direction (I, J, K), one float per component;
        /// nothing here normalizes the direction.
        /// </summary>
        public float PinLocationX
        {
            get { return mPinLocationX; }
            set { mPinLocationX = value; }
        }

        public float PinLocationY
        {
            get { return mPinLocationY; }
            set { mPinLocationY = value; }
        }

        public float PinLocationZ
        {
            get { return mPinLocationZ; }
            set { mPinLocationZ = value; }
        }

        public float PinDirectionI
        {
            get { return mPinDirectionI; }
            set { mPinDirectionI = value; }
        }

        public float PinDirectionJ
        {
            get { return mPinDirectionJ; }
            set { mPinDirectionJ = value; }
        }

        public float PinDirectionK
        {
            get { return mPinDirectionK; }
            set { mPinDirectionK = value; }
        }
		/// <summary>
		/// Starts null, unlike Neighbour.SurfaceFilePath, which starts empty.
		/// </summary>
		public string FilePath
		{
			get { return mStrFilePath; }
			set { mStrFilePath = value; }
		}

        public UnitDetails Details
        {
            get{ return m_unitDetails; }
            set { m_unitDetails = value; }
        }

        /// <summary>
        /// Both offsets are 0 until set.
        /// </summary>
        public float VerticalOffset
        {
            get;
            set;
        }

        public float PlatformOffset
        {
            get;
            set;
        }
    }
}
