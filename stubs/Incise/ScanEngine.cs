// Stand-in for the native scan and mesh engine that Incise's module1.cs names (scanner controller,
// scan definitions and scan sets, meshes, surfaces, RBF and STL files, and the engine's small
// geometry structs: points, vectors, matrices and lists), and the engine functions that module1.cs and
// NativeValue.cs call but no file declares. Types only, as empty unmanaged structs and enums, and
// declarations only; the engine itself cannot be had here, and the lab client's jobs call none of it.
using System.Runtime.InteropServices;

// Geometry structs and lists of the engine.
internal struct CPointList { }
internal struct CPoint { }
internal struct CVector { }
internal struct o { }
internal struct p { }
internal struct r { }
internal struct u { }
internal struct v { }
internal struct w { }
internal struct al { }
internal struct CDoublePointList { }
internal struct CDoubleMatrix { }
internal struct CDoubleVector { }
internal struct bn { }
internal struct bo { }
internal struct bq { }
internal struct bw { }
internal struct CDoublePoint { }
internal struct CFloatMatrix { }
internal struct CPointNormal { }
internal struct CMatrix { }

// Mesh, surface and file objects.
internal struct SBox { }
internal struct CConnection { }
internal struct CVertex { }
internal struct CTriangle { }
internal struct CMesh { }
internal struct CSurface { }
internal struct CSurfaceObserver { }
internal struct CVolumetricIndex { }
internal struct CPointVolumetricIndex { }
internal struct CPoint2DOffsetter { }
internal struct CSTLFile { }
internal struct CRBFFile { }
internal struct CRBFObject { }
internal struct CRBFPoints { }
internal struct CRBFVectors { }
internal struct CRBFTriangleAdjacency { }
internal struct CRBFPPAdjacency { }
internal struct CRBFPTAdjacency { }
internal struct CRBFVertStatusSet { }

// Scanner controller, scan definitions and scan sets.
internal struct IScannerController { }
internal struct IScannerControllerStateObserver { }
internal struct IScannerControllerOpObserver { }
internal struct CScannerObserverConv { }
internal struct CSurfacingObserverConv { }
internal struct DotNetScannerObserverWrapper { }
internal struct DotNetSurfacingObserverWrapper { }
internal struct CScanDefinition { }
internal struct CScanSet { }
internal struct CSectionBlockScanSet { }
internal struct CRadialScanSet { }
internal struct CCurveScanSet { }
internal struct CTurnoverScanSet { }
internal struct CQuadScanSet { }
internal struct CGridScanSet { }
internal struct CFreeBoundScanSet { }
internal struct COrthoRasterScanSet { }
internal struct CRasterScanSet { }
internal struct CSpiralScanSet { }
internal struct CPickPoint { }
internal struct CStylusDetails { }
internal struct CErrorImpl { }

internal enum ScannerControllerError { }
internal enum ScannerControllerState { }
internal enum ScanType { }
internal enum DataReductionType { }
internal enum PickPointType { }
internal enum ESurfacingError { }

internal enum UserInstruction
{
	PickPointRequired,
	StylusChangeRequired,
	TurnoverFlipRequired
}

/// <summary>
/// The engine functions that module1.cs and NativeValue.cs call and no file declares.
/// </summary>
internal unsafe partial class Module1
{
	[DllImport("InciseScanEngine.dll", CallingConvention = CallingConvention.ThisCall)]
	internal static extern void CopyMatrix(CMatrix* left, CMatrix* that);

	[DllImport("InciseScanEngine.dll", CallingConvention = CallingConvention.ThisCall)]
	internal static extern void ResizeMatrix(CMatrix* thisPtr, uint M, uint N);

	[DllImport("InciseScanEngine.dll", CallingConvention = CallingConvention.ThisCall)]
	internal static extern void DestructScannerObserverConv(CScannerObserverConv* thisPtr);

	[DllImport("InciseScanEngine.dll", CallingConvention = CallingConvention.ThisCall)]
	internal static extern void pa(bw* p0, uint p1, uint p2);

	[DllImport("InciseScanEngine.dll", CallingConvention = CallingConvention.Cdecl)]
	internal static extern void CopyNativeValue(NativeValue* destination, NativeValue* source);
}
