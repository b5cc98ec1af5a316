// Stand-in for the DordeVio CAD kernel's framework layer (DordeVio.Framework) that DordeVio's facade
// points at through IDentalFramework*, InciseOptions* and IRibFramework*, plus the kernel types
// that DordeVio's Module1.cs names. The handles are unmanaged structs holding an index into a side
// table of managed state. The kernel keeps the design state of each tooth, writes placeholder
// files under the names the facade gives, reports through its observers (for the dental framework
// these are DordeVio's Module1 observer functions) and draws nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using DordeVio.Mixed;

namespace DordeVio.Framework
{
    /// <summary>Side table: the managed state behind each kernel handle.</summary>
    internal static class KernelObjects
    {
        private static readonly List<object> s_Objects = new List<object>();

        /// <summary>Every handle struct holds only its index into the table.</summary>
        internal static unsafe T* New<T>(object state) where T : unmanaged
        {
            T* p = (T*) Marshal.AllocHGlobal(sizeof(T));
            *(int*) p = s_Objects.Count;
            s_Objects.Add(state);
            return p;
        }

        internal static object Get(int nId)
        {
            return s_Objects[nId];
        }

        internal static unsafe void Delete(void* p)
        {
            s_Objects[*(int*) p] = null;
            Marshal.FreeHGlobal((IntPtr) p);
        }
    }

    /// <summary>The elements the kernel holds for a tooth or a whole framework.</summary>
    public struct eElementType
    {
        public enum Value
        {
            Preparation,
            WaxPreparation,
            Ridge,
            Platform,
            MarginLine,
            SecondaryMarginLine,
            Coping,
            Pontic,
            Centre,
            Connector,
            CustomAbutment,
            AnatomicalSurface,
            Framework,
            RibElement,
            WaxUp,
            OuterSurface,
            PartitionSet,
            BiteIndex
        }
    }

    /// <summary>Same members and values as the facade's eOperationInProgress.</summary>
    public enum eCurrentOperation
    {
        Initialising = 0,
        GeneratingPartitionSet,
        ExecutingParitionSet,
        GeneratingCoping,
        GeneratingPontic,
        PerformingRidgeLap,
        PerformingReduction,
        PlacingAnatomicals,
        GeneratingFinalFramework,
        RestartingJob,
        ReloadingSavedData,
        SwitchingView,
        Saving,
        PlacingConnectors,
        ResettingPosition,
        Processing,
        Generating
    }

    /// <summary>
    /// Elements by kind, each with the file it was generated to or loaded from. Generated files are
    /// placeholders: the stand-in has no geometry.
    /// </summary>
    public class ElementHolder
    {
        public Dictionary<eElementType.Value, string> Elements = new Dictionary<eElementType.Value, string>();

        public bool Has(eElementType.Value e)
        {
            return Elements.ContainsKey(e);
        }

        public string FileOf(eElementType.Value e)
        {
            string path;
            Elements.TryGetValue(e, out path);
            return path;
        }

        public void Generate(eElementType.Value e, string path)
        {
            Save(e, path);
            Elements[e] = path;
        }

        public void Load(eElementType.Value e, string path)
        {
            Elements[e] = path;
        }

        public void Save(eElementType.Value e, string path)
        {
            File.WriteAllText(path, "DordeVio kernel stand-in: " + e + Environment.NewLine);
        }

        /// <summary>Forgets the element and deletes the file it came from.</summary>
        public bool Remove(eElementType.Value e)
        {
            string path = FileOf(e);
            if (path == null)
                return false;
            Elements.Remove(e);
            File.Delete(path);
            return true;
        }
    }

    /// <summary>The state the kernel holds for one tooth.</summary>
    public class ToothData : ElementHolder
    {
        public int Number;
        public bool PartitionLocked, ToolCompensation, EmergenceProfileRadius, CollarClosed, PartialNudge, CollarActive;
        public int[] NudgeSpan = { -1, -1 };
        public int[] CollarSpan = { -1, -1 };
        public float CollarHeight = 0.5f, CollarWidth = 0.5f;
        public float MarginHeight, RidgeLap, Reduction, VerticalOffset, EmergenceLength;
        public int MarginSmoothing;
    }

    public class ConnectorData
    {
        public int A, B;
        public string File;
    }

    /// <summary>
    /// A framework: its teeth, connectors and framework-wide elements, which process is active, and
    /// what the (absent) view shows.
    /// </summary>
    public class FrameworkData : ElementHolder
    {
        public string Directory = "";
        public SortedDictionary<int, ToothData> Teeth = new SortedDictionary<int, ToothData>();
        public List<ConnectorData> Connectors = new List<ConnectorData>();
        public bool Loaded, FinalFramework, AbutmentCylinder;
        public eISTProcess ActiveProcess = eISTProcess.eSTATE_NO_PROCESS;
        public int ActiveTooth = -1;
        public uint TopColour, BottomColour;
        public int View;
        public Dictionary<int, bool> Visible = new Dictionary<int, bool>();
        public Dictionary<int, bool> Transparent = new Dictionary<int, bool>();
        public Dictionary<int, float> Offsets = new Dictionary<int, float>();

        // Observers
        public Action<eCurrentOperation> OperationStarted;
        public Action OperationEnded;
        public Action<int> PartitionLocked, PartitionUnlocked, MarginChanged;
        public Action<int, bool> ToolCompensationChanged, EmergenceProfileChanged;

        public void Define(string directory, IEnumerable<int> teeth)
        {
            Directory = directory;
            Teeth.Clear();
            Connectors.Clear();
            Elements.Clear();
            Loaded = FinalFramework = false;
            ActiveProcess = eISTProcess.eSTATE_NO_PROCESS;
            ActiveTooth = -1;
            foreach (int n in teeth)
            {
                Teeth[n] = new ToothData { Number = n };
            }
        }

        /// <summary>An unknown tooth number is refused.</summary>
        public ToothData Tooth(int n)
        {
            ToothData tooth;
            if (!Teeth.TryGetValue(n, out tooth))
            {
                Module1.ThrowException(eExceptionReason.eInvalidToothNumber);
            }
            return tooth;
        }

        public bool Has(int n, eElementType.Value e)
        {
            ToothData tooth;
            return Teeth.TryGetValue(n, out tooth) && tooth.Has(e);
        }

        public void Activate(eISTProcess process, int nToothNum)
        {
            if (nToothNum != -1)
                Tooth(nToothNum);
            ActiveProcess = process;
            ActiveTooth = nToothNum;
        }

        /// <summary>Runs a kernel operation between the observers' start and end reports.</summary>
        public void Run(eCurrentOperation operation, Action action)
        {
            if (OperationStarted != null)
                OperationStarted(operation);
            try
            {
                action();
            }
            finally
            {
                if (OperationEnded != null)
                    OperationEnded();
            }
        }

        /// <summary>Joins each pair of neighbouring teeth not yet joined; returns the new connectors.</summary>
        public List<ConnectorData> PlaceConnectors(Func<int, int, string> fileName)
        {
            List<ConnectorData> placed = new List<ConnectorData>();
            int previous = -1;
            foreach (int n in Teeth.Keys)
            {
                if (previous != -1 && !Connectors.Exists(c => c.A == previous && c.B == n))
                {
                    ConnectorData connector = new ConnectorData { A = previous, B = n, File = fileName(previous, n) };
                    Save(eElementType.Value.Connector, connector.File);
                    placed.Add(connector);
                }
                previous = n;
            }
            Connectors.AddRange(placed);
            return placed;
        }

        public void LoadConnector(int a, int b, string path)
        {
            Connectors.Add(new ConnectorData { A = a, B = b, File = path });
        }

        /// <summary>Removes the connectors at a tooth and their files; returns them.</summary>
        public List<ConnectorData> RemoveConnectors(int n)
        {
            List<ConnectorData> removed = Connectors.FindAll(c => c.A == n || c.B == n);
            foreach (ConnectorData connector in removed)
            {
                Connectors.Remove(connector);
                File.Delete(connector.File);
            }
            return removed;
        }

        /// <summary>A bridge is of recommended strength when every neighbouring pair is joined.</summary>
        public bool IsStrengthAdequate()
        {
            return FinalFramework && Connectors.Count == Teeth.Count - 1;
        }

        public bool SaveFramework(string path)
        {
            if (FinalFramework)
                Generate(eElementType.Value.Framework, path);
            return FinalFramework;
        }

        public void Lock(int n, bool bLock)
        {
            Tooth(n).PartitionLocked = bLock;
            Action<int> observer = bLock ? PartitionLocked : PartitionUnlocked;
            if (observer != null)
                observer(n);
        }

        public void SetToolCompensation(int n, bool bOn)
        {
            Tooth(n).ToolCompensation = bOn;
            if (ToolCompensationChanged != null)
                ToolCompensationChanged(n, bOn);
        }

        public void SetEmergenceProfileRadius(int n, bool bActive)
        {
            Tooth(n).EmergenceProfileRadius = bActive;
            if (EmergenceProfileChanged != null)
                EmergenceProfileChanged(n, bActive);
        }

        /// <summary>The stand-in holds no geometry, so a framework has no height.</summary>
        public float Height()
        {
            return 0f;
        }
    }

    /// <summary>The dental framework; its observers are DordeVio's Module1 observer functions.</summary>
    public struct IDentalFramework
    {
        internal int m_nId;

        public FrameworkData Data
        {
            get { return (FrameworkData) KernelObjects.Get(m_nId); }
        }

        public static unsafe IDentalFramework* Create()
        {
            FrameworkData data = new FrameworkData();
            data.OperationStarted = operation => Module1.FrameworkObserverOperationChanged(null, &operation);
            data.OperationEnded = () => Module1.FrameworkObserverOperationEnded(null);
            data.PartitionLocked = n => Module1.ToothObserverPartitionLocked(null, n);
            data.PartitionUnlocked = n => Module1.ToothObserverPartitionUnlocked(null, n);
            data.MarginChanged = n => Module1.ElementObserverMarginChanged(null, n);
            data.ToolCompensationChanged = (n, bOn) => Module1.ElementObserverToolCompensationChanged(null, n, bOn);
            data.EmergenceProfileChanged = (n, bActive) => Module1.ElementObserverEmergenceProfileChanged(null, n, bActive);
            return KernelObjects.New<IDentalFramework>(data);
        }
    }

    /// <summary>The implant bridge framework; the rib facade sets its observers.</summary>
    public struct IRibFramework
    {
        internal int m_nId;

        public FrameworkData Data
        {
            get { return (FrameworkData) KernelObjects.Get(m_nId); }
        }

        public static unsafe IRibFramework* Create()
        {
            return KernelObjects.New<IRibFramework>(new FrameworkData());
        }
    }

    public class OptionsData
    {
        public bool ToolCompensation, EdgeThickening, EmergenceProfileRadius;
    }

    /// <summary>The kernel's design preferences.</summary>
    public struct InciseOptions
    {
        internal int m_nId;

        public OptionsData Data
        {
            get { return (OptionsData) KernelObjects.Get(m_nId); }
        }

        public static unsafe InciseOptions* Create()
        {
            return KernelObjects.New<InciseOptions>(new OptionsData());
        }
    }

    // Kernel types that DordeVio's Module1.cs names; types only.
    public struct ITooth { }
    public struct IElement { }
    public struct ISubject { }
    public struct IFramework { }
    public struct IDentalManager { }
    public struct IToothObserver { }
    public struct IFrameworkObserver { }
    public struct IElementObserver { }
    public enum eObserverType { Framework, Tooth, Element }
    public struct eMetaDataType { public enum Value { None } }
    public struct eDentalFrameworkType { public enum Value { Dental, Rib } }
    public struct CXception { }
    public enum eXception { None }
    public struct sCopingGenParams { }
    public struct sCollarZone { }
    public struct CPreparation { }
    public struct CCustomWaxAbutmentPrep { }
}
