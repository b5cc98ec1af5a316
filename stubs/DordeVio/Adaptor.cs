// Stand-in for the DordeVio CAD kernel's design adaptors (DordeVio.Adaptor) that DordeVio's processes
// point at: CPrepMargin (margin lines), CUnitDesign and CFrameDesign (single unit and bridge
// design), CElementDesign and CRibDesign, and the observer types that DordeVio's Module1.cs names. Each
// adaptor is an unmanaged handle onto a DesignData in the side table: the active tool, the
// selection and the process's undo and redo stacks. It draws nothing.
using System;
using System.Collections.Generic;
using DordeVio.Framework;
using DordeVio.Mixed;

namespace DordeVio.Adaptor
{
    public enum eDesignTool
    {
        None,
        ClippingPlane,
        PointSelection,
        Point2PointMeasure,
        CopingShellMeasure,
        MaterialModification,
        Transformation,
        ConnectorStrength,
        ViewManipulation,
        PartitionSetEdit
    }

    /// <summary>The state of one design process in the kernel.</summary>
    public class DesignData
    {
        /// <summary>How far one nudge moves a margin line, in millimetres.</summary>
        public const float NudgeStep = 0.05f;

        public FrameworkData Framework;
        public eISTProcess Process;
        public eDesignTool Tool;
        public int Grid, Width, Height, SketchingSurface;
        public bool Sketching, MainViewPortOnly;
        public float InfluenceArea, InfluenceMagnitude;
        public int SelectedElement = -1, SelectedTooth = -1, SelectedToothB = -1;

        // Observers
        public Action UndoStackChanged, RedoStackChanged;

        /// <summary>Each entry holds the undo action at 0 and the redo action at 1.</summary>
        private readonly Stack<Action[]> m_Undo = new Stack<Action[]>();
        private readonly Stack<Action[]> m_Redo = new Stack<Action[]>();

        public DesignData(FrameworkData framework, eISTProcess process)
        {
            Framework = framework;
            Process = process;
        }

        /// <summary>A dental design reports its stacks through DordeVio's Module1 element observer.</summary>
        internal static unsafe DesignData ForDental(IDentalFramework* pDF, eISTProcess process)
        {
            DesignData data = new DesignData(pDF->Data, process);
            data.UndoStackChanged = () => Module1.ElementObserverUndoStackChanged(null);
            data.RedoStackChanged = () => Module1.ElementObserverRedoStackChanged(null);
            return data;
        }

        public bool IsActive
        {
            get { return Framework.ActiveProcess == Process; }
        }

        public bool SetTool(eDesignTool tool)
        {
            Tool = tool;
            return true;
        }

        public bool CanUndo
        {
            get { return m_Undo.Count > 0; }
        }

        public bool CanRedo
        {
            get { return m_Redo.Count > 0; }
        }

        public bool Undo()
        {
            return Step(m_Undo, m_Redo, 0);
        }

        public bool Redo()
        {
            return Step(m_Redo, m_Undo, 1);
        }

        public bool ClearUndo()
        {
            m_Undo.Clear();
            m_Redo.Clear();
            Notify();
            return true;
        }

        /// <summary>Applies a change that undo can take back.</summary>
        public void Change<T>(T oldValue, T newValue, Action<T> set)
        {
            Action[] change = { () => set(oldValue), () => set(newValue) };
            change[1]();
            m_Undo.Push(change);
            m_Redo.Clear();
            Notify();
        }

        private bool Step(Stack<Action[]> from, Stack<Action[]> to, int action)
        {
            if (from.Count == 0)
                return false;
            Action[] change = from.Pop();
            change[action]();
            to.Push(change);
            Notify();
            return true;
        }

        private void Notify()
        {
            if (UndoStackChanged != null)
                UndoStackChanged();
            if (RedoStackChanged != null)
                RedoStackChanged();
        }

        public void Select(int element, int nToothNum, int nToothNumB)
        {
            SelectedElement = element;
            SelectedTooth = nToothNum;
            SelectedToothB = nToothNumB;
        }

        /// <summary>
        /// The user's sketch on the active tooth while sketching is on: the line is generated to
        /// path unless the tooth already has it. Returns whether a line was made.
        /// </summary>
        public bool Sketch(eElementType.Value line, string path)
        {
            int n = Framework.ActiveTooth;
            if (!Sketching || n == -1 || Framework.Has(n, line))
                return false;
            Framework.Tooth(n).Generate(line, path);
            return true;
        }

        public void NudgeMargin(int n, bool bUp)
        {
            ToothData tooth = Framework.Tooth(n);
            Change(tooth.MarginHeight, tooth.MarginHeight + (bUp ? NudgeStep : -NudgeStep), v => { tooth.MarginHeight = v; MarginChanged(n); });
        }

        public void SmoothMargin(int n)
        {
            ToothData tooth = Framework.Tooth(n);
            Change(tooth.MarginSmoothing, tooth.MarginSmoothing + 1, v => { tooth.MarginSmoothing = v; MarginChanged(n); });
        }

        public void SetCollarHeight(int n, float fHeight)
        {
            ToothData tooth = Framework.Tooth(n);
            Change(tooth.CollarHeight, fHeight, v => tooth.CollarHeight = v);
        }

        public void SetCollarWidth(int n, float fWidth)
        {
            ToothData tooth = Framework.Tooth(n);
            Change(tooth.CollarWidth, fWidth, v => tooth.CollarWidth = v);
        }

        public void RidgeLap(int n, float fSignedDistance)
        {
            ToothData tooth = Framework.Tooth(n);
            Change(tooth.RidgeLap, tooth.RidgeLap + fSignedDistance, v => tooth.RidgeLap = v);
        }

        private void MarginChanged(int n)
        {
            if (Framework.MarginChanged != null)
                Framework.MarginChanged(n);
        }

        /// <summary>A span is two section indices; -1 marks none. A new span covers one section.</summary>
        public static void ModifySpan(int[] span, eChangeSpan change)
        {
            if (span[0] == -1)
            {
                span[0] = 0;
                span[1] = 1;
            }
            switch (change)
            {
                case eChangeSpan.eIncreaseSpan:
                    span[1]++;
                    break;
                case eChangeSpan.eDecreaseSpan:
                    if (span[1] > span[0] + 1)
                        span[1]--;
                    break;
                case eChangeSpan.eMoveToLeft:
                    span[0]--;
                    span[1]--;
                    break;
                case eChangeSpan.eMoveToRight:
                    span[0]++;
                    span[1]++;
                    break;
            }
        }
    }

    public struct CPrepMargin
    {
        internal int m_nId;

        public DesignData Data
        {
            get { return (DesignData) KernelObjects.Get(m_nId); }
        }

        public static unsafe CPrepMargin* Create(IDentalFramework* pDF)
        {
            return KernelObjects.New<CPrepMargin>(DesignData.ForDental(pDF, eISTProcess.eSTATE_MARGIN_PROCESS));
        }

        public static unsafe void Release(CPrepMargin* p)
        {
            KernelObjects.Delete(p);
        }
    }

    public struct CUnitDesign
    {
        internal int m_nId;

        public DesignData Data
        {
            get { return (DesignData) KernelObjects.Get(m_nId); }
        }

        public static unsafe CUnitDesign* Create(IDentalFramework* pDF)
        {
            return KernelObjects.New<CUnitDesign>(DesignData.ForDental(pDF, eISTProcess.eSTATE_DESIGN_PROCESS));
        }

        public static unsafe void Release(CUnitDesign* p)
        {
            KernelObjects.Delete(p);
        }
    }

    public struct CFrameDesign
    {
        internal int m_nId;

        public DesignData Data
        {
            get { return (DesignData) KernelObjects.Get(m_nId); }
        }

        public static unsafe CFrameDesign* Create(IDentalFramework* pDF)
        {
            return KernelObjects.New<CFrameDesign>(DesignData.ForDental(pDF, eISTProcess.eSTATE_DESIGN_PROCESS));
        }

        public static unsafe void Release(CFrameDesign* p)
        {
            KernelObjects.Delete(p);
        }
    }

    public struct CElementDesign
    {
        internal int m_nId;

        public DesignData Data
        {
            get { return (DesignData) KernelObjects.Get(m_nId); }
        }

        public static unsafe CElementDesign* Create(IDentalFramework* pDF)
        {
            return KernelObjects.New<CElementDesign>(DesignData.ForDental(pDF, eISTProcess.eSTATE_ELEMENT_PROCESS));
        }

        public static unsafe void Release(CElementDesign* p)
        {
            KernelObjects.Delete(p);
        }
    }

    /// <summary>The rib design's observers are set by the rib process.</summary>
    public struct CRibDesign
    {
        internal int m_nId;

        public DesignData Data
        {
            get { return (DesignData) KernelObjects.Get(m_nId); }
        }

        public static unsafe CRibDesign* Create(IRibFramework* pRF)
        {
            return KernelObjects.New<CRibDesign>(new DesignData(pRF->Data, eISTProcess.eSTATE_RIB_PROCESS));
        }

        public static unsafe void Release(CRibDesign* p)
        {
            KernelObjects.Delete(p);
        }
    }

    // The native observers whose callbacks are DordeVio's Module1 observer functions; types only.
    public struct CFrameworkObserver { }
    public struct CElementObserver { }
    public struct CToothObserver { }
}
