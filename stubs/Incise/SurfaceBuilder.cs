// Stand-in for the surfacing of the native mesh engine (BuildSurfaceFromScanSet and WriteStlFile
// in Incise's module1.cs, which mesh a scan and write the surface as STL). The engine cannot be had
// here: this joins a scan file's points into a fan of triangles and writes them as ASCII STL,
// asking the observer before each triangle whether to go on and telling it of each one made.
using System.Collections.Generic;
using System.Globalization;
using System.IO;

using Incise.LabClient.API;

internal static class SurfaceBuilder
{
	/// <summary>
	/// Builds the surface of the points in scanFile (one "x y z" a line) into surfaceFile. Returns
	/// false, writing nothing, when the observer asks to stop.
	/// </summary>
	public static bool BuildSurface(string scanFile, string surfaceFile, ISurfacingObserver observer)
	{
		List<string> points = new List<string>(File.ReadAllLines(scanFile));
		StringWriter stl = new StringWriter(CultureInfo.InvariantCulture);
		stl.WriteLine("solid surface");
		for (int i = 1; i + 1 < points.Count; i++)
		{
			if (!observer.ShouldContinue())
			{
				return false;
			}
			stl.WriteLine("facet normal 0 0 0");
			stl.WriteLine("outer loop");
			stl.WriteLine("vertex " + points[0]);
			stl.WriteLine("vertex " + points[i]);
			stl.WriteLine("vertex " + points[i + 1]);
			stl.WriteLine("endloop");
			stl.WriteLine("endfacet");
			observer.UpdateMeshProgress();
		}
		stl.WriteLine("endsolid surface");

		Directory.CreateDirectory(Path.GetDirectoryName(surfaceFile));
		File.WriteAllText(surfaceFile, stl.ToString());
		return true;
	}
}
