namespace GARVIDEX.GARVIRA.VersionUpdater.VmsWeb.UpdaterWebSvc {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://updates.example/")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class MachineGARVIRAUpdateRequestData {
        
        private string machineSerialNoField;
        
        private string garviRaCurrentCoreVersionField;
        
        private string garviRaCurrentCustomVersionField;
        
        /// <remarks/>
        public string MachineSerialNo {
            get {
                return this.machineSerialNoField;
            }
            set {
                this.machineSerialNoField = value;
            }
        }
        
        /// <remarks/>
        public string GARVIRACurrentCoreVersion {
            get {
                return this.garviRaCurrentCoreVersionField;
            }
            set {
                this.garviRaCurrentCoreVersionField = value;
            }
        }
        
        /// <remarks/>
        public string GARVIRACurrentCustomVersion {
            get {
                return this.garviRaCurrentCustomVersionField;
            }
            set {
                this.garviRaCurrentCustomVersionField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://updates.example/")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class MachineGARVIRAUpdateCompletedData {
        
        private int garviRaMachineUpdateIDField;
        
        private System.DateTime completedDateTimeField;
        
        /// <remarks/>
        public int GARVIRAMachineUpdateID {
            get {
                return this.garviRaMachineUpdateIDField;
            }
            set {
                this.garviRaMachineUpdateIDField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime CompletedDateTime {
            get {
                return this.completedDateTimeField;
            }
            set {
                this.completedDateTimeField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://updates.example/")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class MachineGARVIRAUpdateFailedData {
        
        private int garviRaMachineUpdateIDField;
        
        private string messagesField;
        
        private System.DateTime failedDateTimeField;
        
        /// <remarks/>
        public int GARVIRAMachineUpdateID {
            get {
                return this.garviRaMachineUpdateIDField;
            }
            set {
                this.garviRaMachineUpdateIDField = value;
            }
        }
        
        /// <remarks/>
        public string Messages {
            get {
                return this.messagesField;
            }
            set {
                this.messagesField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime FailedDateTime {
            get {
                return this.failedDateTimeField;
            }
            set {
                this.failedDateTimeField = value;
            }
        }
    }
}
