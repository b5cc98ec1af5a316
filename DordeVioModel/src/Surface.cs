/*
 * Pairs a surface type with its file path. InciseFile.FullWax treats the first surface in its list
 * as the full wax only when that surface's type is FullWax.
 */
using System.Xml.Serialization;

namespace DordeVio.Model
{
    public class Surface
    {
        private eSurfaceType mSurfaceType;
        private string mSurfaceFilePath;
        public eSurfaceType SurfaceType { get { return mSurfaceType; } set { mSurfaceType = value; } }
        public string SurfaceFilePath { get { return mSurfaceFilePath; } set { mSurfaceFilePath = value; } }
        public Surface() { }
    }
}
