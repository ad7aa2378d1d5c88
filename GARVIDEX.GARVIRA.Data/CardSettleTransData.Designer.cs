namespace GARVIDEX.GARVIRA.Data {
    
    
    public class CardSettleTransData {
        
        private int _CardSettleTransId;
        
        private bool _IsApproved;
        
        private string _SettleTransactionId;
        
        private decimal _TransactionAmount;
        
        private int _CardTransId;

        private System.DateTime _SettleTime;

        public int CardSettleTransId {
            get {
                return this._CardSettleTransId;
            }
            set {
                if ((this._CardSettleTransId != value)) {
                    this._CardSettleTransId = value;
                }
            }
        }

        public bool IsApproved {
            get {
                return this._IsApproved;
            }
            set {
                if ((this._IsApproved != value)) {
                    this._IsApproved = value;
                }
            }
        }
        
        public string SettleTransactionId {
            get {
                return this._SettleTransactionId;
            }
            set {
                if ((this._SettleTransactionId != value)) {
                    this._SettleTransactionId = value;
                }
            }
        }
        
        public decimal TransactionAmount {
            get {
                return this._TransactionAmount;
            }
            set {
                if ((this._TransactionAmount != value)) {
                    this._TransactionAmount = value;
                }
            }
        }
        
        public int CardTransId {
            get {
                return this._CardTransId;
            }
            set {
                if ((this._CardTransId != value)) {
                    this._CardTransId = value;
                }
            }
        }

        public System.DateTime SettleTime {
            get {
                return this._SettleTime;
            }
            set {
                if ((this._SettleTime != value)) {
                    this._SettleTime = value;
                }
            }
        }
    }
}
