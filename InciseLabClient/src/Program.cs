using System;
using System.Windows.Forms;

using Incise.LabClient.Common;

namespace Incise.LabClient
{
    public static class Program
    {
        [STAThread]
        static void Main()
        {
            FillToothNumbers();
            Application.EnableVisualStyles();
            Application.Run(new MainForm());
        }

        /// <summary>
        /// Names the 32 tooth positions in each numbering system. Positions run as Universal numbers
        /// them, from the upper right third molar round to the lower right one; FDI and Palmer name
        /// the quadrant and the place counted from the midline.
        /// </summary>
        public static void FillToothNumbers()
        {
            string[] palmerQuadrants = { "UR", "UL", "LL", "LR" };
            for (int toothIndex = ToothNumber.MIN_TOOTH_NUM; toothIndex <= ToothNumber.MAX_TOOTH_NUM; toothIndex++)
            {
                int quadrant = (toothIndex - 1) / 8;
                // The right upper and left lower quadrants run toward the midline, the others away.
                int place = (0 == quadrant % 2) ? 8 - (toothIndex - 1) % 8 : (toothIndex - 1) % 8 + 1;
                ToothNumber.SetToothNumber(toothIndex, new ToothNumber(toothIndex, toothIndex.ToString(),
                    (quadrant + 1).ToString() + place, palmerQuadrants[quadrant] + place));
            }
        }
    }
}
