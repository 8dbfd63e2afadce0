using System;


namespace BelneVel.WNS_ConsistencyScheduler
{
    // Client Proxy for ModeOp Variable
    public class ModeOpVar
    {
        SetInfoWithTimer setInfo;
        // use listener-pattern to notificate all clients
        public event SetInfoEventDelegate valueChanged;

        // ctor
        public ModeOpVar()
            : base()
        {
            setInfo = new SetInfoWithTimer(varName, this.clientDelegate);
        }
        
        // is called every five seconds if value has changed
        // used to notificate all clients
        public void clientDelegate(string newValue)
        {
            // Passed by ref so that handlers which throw are removed from the event permanently.
            Cross3KrcWrapper.SafeInvokeClientsDelegates(ref valueChanged, newValue);
        }

        public string VariableValue
        {
            get
            {
                return setInfo.VariableValue;
            }
        }

        // start timer
        public void StartSetInfo()
        {
            setInfo.Start();
        }

        // stop timer
        public void CancelSetInfo()
        {
            setInfo.Cancel();
        }

        /// <summary>
        /// Compared without regard to case in SetInfoWithTimer to pick the registry entries for
        /// this variable.
        /// </summary>
        static public readonly string varName = "$MODE_OP";
    }

    // Client Proxy for $EDIT_MODE Variable
    public class EditModeVar
    {
        SetInfoWithTimer setInfo;
        // use listener-pattern to notificate all clients
        public event SetInfoEventDelegate valueChanged;
        public EditModeVar()
            : base()
        {
            setInfo = new SetInfoWithTimer(varName, this.clientDelegate);
        }

        public void clientDelegate(string newValue)
        {
            Cross3KrcWrapper.SafeInvokeClientsDelegates(ref valueChanged, newValue);
        }

        public string VariableValue
        {
            get
            {
                return setInfo.VariableValue;
            }
        }
        // start timer
        public void StartSetInfo()
        {
            setInfo.Start();
        }
        // stop timer
        public void CancelSetInfo()
        {
            setInfo.Cancel();
        }
        /// <summary>
        /// Compared without regard to case in SetInfoWithTimer to pick the registry entries for
        /// this variable.
        /// </summary>
        static public readonly string varName = "$EDIT_MODE";
    }

    // Summary:
    //      Client-Proxy for CrossKRC (ISyncVar,IKSyncFile)
    public class Cross3KrcWrapper
    {
        private PrimaryInterOp.Cross3Krc.ICKSyncVar syncVarClass;
        private PrimaryInterOp.Cross3Krc.ICKSyncFile fileClass;
       
        // Variablenames we want to receive updates from CrossKRC
        public ModeOpVar modeOp;
        public EditModeVar editMode;

        // safe notification of all client. if one client raises an exception,
        //  is removed permanently from the client-list.
        public static void SafeInvokeClientsDelegates(ref SetInfoEventDelegate clientsDelegates, string newValue)
        {
            if (clientsDelegates == null)
                return;
            // Iterates over a snapshot of the invocation list, so removing a delegate inside the
            // loop is allowed.
            foreach (Delegate del in clientsDelegates.GetInvocationList())
            {
                SetInfoEventDelegate myDel = (SetInfoEventDelegate)del;
                try
                {
                    myDel(newValue);
                }
                catch (Exception )
                {
                    // maybe dll is unloaded? remove this delegate.
                    //  Sad that COM has no option to check if object is connected.
                    clientsDelegates = (SetInfoEventDelegate)Delegate.Remove(clientsDelegates, myDel);
                }
            }
        }

        // ctor
        private Cross3KrcWrapper()
        {

            // If a COM service cannot be created, the error is swallowed: modeOp and editMode are
            // created first, and ShowVar and RefreshAll then fail quietly.
            try
            {
                modeOp = new ModeOpVar();
                editMode = new EditModeVar();
                string ModuleName = "Consistency Scheduler Action";
                PrimaryInterOp.Cross3Krc.IKServiceFactory serviceFactory = new PrimaryInterOp.Cross3Krc.KrcServiceFactoryClass();
                syncVarClass = (PrimaryInterOp.Cross3Krc.ICKSyncVar)serviceFactory.GetService("WBC_KrcLib.SyncVar", ModuleName);
                fileClass = (PrimaryInterOp.Cross3Krc.ICKSyncFile)serviceFactory.GetService("WBC_KrcLib.SyncFile", ModuleName);
            }
            catch (System.Exception)
            {
            }
        }
        
        // calles the CrossKrc ISyncVar-function
        public static string ShowVar(string varName)
        {
            string showVarResult = "";
            try
            {
                showVarResult = _instance.syncVarClass.ShowVar(varName);
            }
            catch
            {
                showVarResult = "";
            }
            return showVarResult;
        }

        // calles the CrossKrc IKSyncFile-function
        public static void RefreshAll()
        {
            try
            {
                // Asking for the full name of "&RefreshAll" is what triggers the refresh. Failures
                // are ignored.
                _instance.fileClass.GetFullName("&RefreshAll");
            }
            catch
            {
            }
        }

        // Delegates are called by CrossRob when Variablevalues has changed
        public static void SubscribeDelegateToOperationModeChange(SetInfoEventDelegate clientDelegate)
        {
            _instance.modeOp.valueChanged += clientDelegate;
        }

        // Delegates are called by CrossRob when Variablevalues has changed
        public static void SubscribeDelegateToEditModeChange(SetInfoEventDelegate clientDelegate)
        {
            _instance.editMode.valueChanged += clientDelegate;
        }
        
        // The only instance of this as singleton.
        private static readonly Cross3KrcWrapper _instance = new Cross3KrcWrapper();

        public static ModeOpVar OperationMode
        {
            get
            {
                return _instance.modeOp;
            }
        }
        public static EditModeVar EditMode
        {
            get
            {
                return _instance.editMode;
            }
        }
        protected void Dispose(bool disposing)
        {
            if (disposing)
            {
                modeOp.CancelSetInfo();
                editMode.CancelSetInfo();
            }
        }
    }
}
