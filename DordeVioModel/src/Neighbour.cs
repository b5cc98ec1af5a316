/*
 * Plain holder for a neighbouring surface: its file path, tooth number and base model ID. The path
 * starts as an empty string rather than null, and both numbers start at 0.
 */
namespace DordeVio.Model
{
    public class Neighbour
    {
        private string mSurfaceFilePath = "";
        private int    mToothNumber;
        private int    mBaseModelID;

        public int BaseModelID
        {
            get{ return mBaseModelID;}
            set{ mBaseModelID = value;}
        }

        public int ToothNumber
        {
            get{ return mToothNumber;}
            set{ mToothNumber = value;}
        }

        public string SurfaceFilePath
        {
            get{ return mSurfaceFilePath;}
            set{ mSurfaceFilePath = value;}
        }
    }
}
