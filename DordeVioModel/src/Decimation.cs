/*
 * Holds one decimation factor per surface kind and sets them in bulk from unit counts. The
 * constructor gives five factors 40, and the full wax, wax prep and pontic top factors start at 0.
 * CalibrateStandardDecimation and CalibrateFullWaxDecimation put the total unit count through
 * FindDecimationFactor and copy the result into the prep, ridge, bite index and neighbour factors.
 * CalibrateFullImplantPhaseI uses fixed values instead. None of the calibrate methods touch the
 * RIB, wax prep or pontic top factors, so those keep whatever was last set.
 */
using System.Xml.Serialization;

namespace DordeVio.Model
{
    public class Decimation
    {
        private int m_nPrepDecFactor;            // decimation factor for the prep surface
        private int m_nRidgeDecFactor;           // decimation factor for the ridge surface
        private int m_nBiteIndxDecFactor;        // decimation factor for the bite index surface
        private int m_nNbrDecFactor;             // decimation factor for the neighboring surface
        private int m_nFWDecFactor;             // decimation factor for the full wax surface
        private int m_nRIBDecFactor;
        private int m_nWaxPrepDecFactor;
        private int m_nPonticTopDecFactor;
        public Decimation()
        {
            // The chained assignment sets five fields to 40, which is the value
            // FindDecimationFactor gives for a single unit.
            this.m_nPrepDecFactor = m_nRidgeDecFactor = m_nNbrDecFactor = m_nBiteIndxDecFactor = m_nRIBDecFactor = 40;
        }

        public int PrepDecFactor
        {
            get { return m_nPrepDecFactor; }
            set { m_nPrepDecFactor = value; }
        }
        public int RidgeDecFactor
        {
            get { return m_nRidgeDecFactor; }
            set { m_nRidgeDecFactor = value; }
        }
        public int NbrDecFactor
        {
            get { return m_nNbrDecFactor; }
            set { m_nNbrDecFactor = value; }
        }
        public int BiteIndxDecFactor
        {
            get { return m_nBiteIndxDecFactor; }
            set { m_nBiteIndxDecFactor = value; }
        }
        public int FullWaxDecFactor
        {
            get { return m_nFWDecFactor; }
            set { m_nFWDecFactor = value; }
        }
        public int RIBDecFactor
        {
            get { return m_nRIBDecFactor; }
            set { m_nRIBDecFactor = value; }
        }
        public int WaxPrepDecFactor
        {
            get { return m_nWaxPrepDecFactor; }
            set { m_nWaxPrepDecFactor = value; }
        }
        public int PonticTopDecFactor
        {
            get { return m_nPonticTopDecFactor; }
            set { m_nPonticTopDecFactor = value; }
        }
        public void CalibrateStandardDecimation(int nNumOfStdPreps, int nNumOfWaxPreps, int nNumOfPontics, int nNumOfNeighbors)
        {
            
            // All four kinds of unit count toward one shared factor. For example, 2 standard
            // preps, 1 pontic and 1 neighbour give a total of 4, so the factor is 55.
            int nDecFactor = FindDecimationFactor(nNumOfStdPreps + nNumOfWaxPreps + nNumOfPontics + nNumOfNeighbors);
            m_nPrepDecFactor = nDecFactor;
            m_nRidgeDecFactor = nDecFactor;
            m_nBiteIndxDecFactor = nDecFactor;
            m_nNbrDecFactor = nDecFactor;
            // Standard mode has no full wax surface to decimate, so its factor is forced to 0.
            m_nFWDecFactor = 0;
        }
        public void CalibrateFullWaxDecimation(int nNumOfPreps, int nNumOfPontics, int nNumOfNeig)
        {
            int nDecFactor = FindDecimationFactor(nNumOfPreps + nNumOfPontics + nNumOfNeig);
            m_nPrepDecFactor = nDecFactor;
            m_nRidgeDecFactor = nDecFactor;
            m_nBiteIndxDecFactor = nDecFactor;
            m_nNbrDecFactor = nDecFactor;
            // Full wax mode uses the same count-based factor for the full wax surface too.
            m_nFWDecFactor = nDecFactor;
        }
        public void CalibrateFullImplantPhaseI()
        {
            m_nPrepDecFactor = 0;
            m_nRidgeDecFactor = 0;
            m_nBiteIndxDecFactor = 0;
            m_nNbrDecFactor = 0;
            // Every surface except full wax gets 0, and full wax gets a fixed 50 rather than a
            // count-based value.
            m_nFWDecFactor = 50;
        }
        private int FindDecimationFactor(int nTotalNumOfUnits)
        {
            // Integer division truncates toward zero, so the result rises from 40 toward 60. For
            // n=1, -20/1+60 gives 40. For n=2 it gives 50, for n=3 it gives -6+60 = 54, and for
            // n=20 it gives 59. From 21 upward -20/n is 0, so the result is 60. A total of zero or
            // less returns 0.
            return nTotalNumOfUnits > 0 ? -20 / nTotalNumOfUnits + 60 : 0;
        }
    }
}
