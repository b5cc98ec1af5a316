/*
 * Reads one number from an XML file's root text and returns it as an int weightage; a missing file
 * raises FileNotFoundException.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml.Linq;

namespace DordeVio.Model
{
    public class SmoothWeightage
    {
         public static int GetSmoothWeighageFromFile(string strXMLFilePath)
        {
            int nWeightage = 0;
            if (File.Exists(strXMLFilePath))
            {
                XElement root = XElement.Load(strXMLFilePath);
                if (root == null)
                {
                    throw new System.IO.FileNotFoundException();
                }
                // The "en" culture makes a dot the decimal mark, and the cast truncates toward
                // zero: "2.7" gives 2, "-2.7" gives -2.
                float value = Convert.ToSingle(root.Value, System.Globalization.CultureInfo.CreateSpecificCulture("en"));
                nWeightage = (int)value;
            }
            else
            {
                throw new System.IO.FileNotFoundException();
            }
            return nWeightage;
        }
    }
}
