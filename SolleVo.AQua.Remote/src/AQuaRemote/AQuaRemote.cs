namespace SolleVo.AQua.Remote.AQuaRemote {
    using System.Xml.Serialization;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Schema;
    using System;

    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="RemoteSoap", Namespace="http://ws.sollevo.com/A-Qua/Remote")]
    public partial class Remote : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public Remote() {
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.sollevo.com/A-Qua/Remote/Login", RequestNamespace="http://ws.sollevo.com/A-Qua/Remote", ResponseNamespace="http://ws.sollevo.com/A-Qua/Remote", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AppLoginResponse Login(string UserName, string Password, string AppKey, string Version, string ClientInfo) {
            object[] results = this.Invoke("Login", new object[] {
                        UserName,
                        Password,
                        AppKey,
                        Version,
                        ClientInfo});
            return ((AppLoginResponse)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.sollevo.com/A-Qua/Remote/Login2", RequestNamespace="http://ws.sollevo.com/A-Qua/Remote", ResponseNamespace="http://ws.sollevo.com/A-Qua/Remote", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AppLoginResponse2 Login2(string UserName, string Password, string AppKey, string Version) {
            object[] results = this.Invoke("Login2", new object[] {
                        UserName,
                        Password,
                        AppKey,
                        Version});
            return ((AppLoginResponse2)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.sollevo.com/A-Qua/Remote/Logout", RequestNamespace="http://ws.sollevo.com/A-Qua/Remote", ResponseNamespace="http://ws.sollevo.com/A-Qua/Remote", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AppStringReturn Logout(string UserName, string SessionKey) {
            object[] results = this.Invoke("Logout", new object[] {
                        UserName,
                        SessionKey});
            return ((AppStringReturn)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.sollevo.com/A-Qua/Remote/TouchSession", RequestNamespace="http://ws.sollevo.com/A-Qua/Remote", ResponseNamespace="http://ws.sollevo.com/A-Qua/Remote", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AppIntegerReturn TouchSession(string UserName, string SessionKey) {
            object[] results = this.Invoke("TouchSession", new object[] {
                        UserName,
                        SessionKey});
            return ((AppIntegerReturn)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.sollevo.com/A-Qua/Remote/ChangePassword", RequestNamespace="http://ws.sollevo.com/A-Qua/Remote", ResponseNamespace="http://ws.sollevo.com/A-Qua/Remote", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AppIntegerReturn ChangePassword(string UserName, string SessionKey, string OldPassword, string NewPassword) {
            object[] results = this.Invoke("ChangePassword", new object[] {
                        UserName,
                        SessionKey,
                        OldPassword,
                        NewPassword});
            return ((AppIntegerReturn)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.sollevo.com/A-Qua/Remote/ForceLogout", RequestNamespace="http://ws.sollevo.com/A-Qua/Remote", ResponseNamespace="http://ws.sollevo.com/A-Qua/Remote", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AppIntegerReturn ForceLogout(string UserName, string Password, string AppKey) {
            object[] results = this.Invoke("ForceLogout", new object[] {
                        UserName,
                        Password,
                        AppKey});
            return ((AppIntegerReturn)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.sollevo.com/A-Qua/Remote/GetCustomerIdAccountManagement", RequestNamespace="http://ws.sollevo.com/A-Qua/Remote", ResponseNamespace="http://ws.sollevo.com/A-Qua/Remote", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AppStringReturn GetCustomerIdAccountManagement(string UserName, string SessionKey) {
            object[] results = this.Invoke("GetCustomerIdAccountManagement", new object[] {
                        UserName,
                        SessionKey});
            return ((AppStringReturn)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.sollevo.com/A-Qua/Remote/ValidateProductKey", RequestNamespace="http://ws.sollevo.com/A-Qua/Remote", ResponseNamespace="http://ws.sollevo.com/A-Qua/Remote", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AppStringReturn ValidateProductKey(string ValidationKey, string ProductKey, string AccountCode, string MachineName) {
            object[] results = this.Invoke("ValidateProductKey", new object[] {
                        ValidationKey,
                        ProductKey,
                        AccountCode,
                        MachineName});
            return ((AppStringReturn)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.sollevo.com/A-Qua/Remote/CheckProductKey", RequestNamespace="http://ws.sollevo.com/A-Qua/Remote", ResponseNamespace="http://ws.sollevo.com/A-Qua/Remote", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AppStringReturn CheckProductKey(string UserName, string SessionKey, string ProductKey, string UpdatedKey) {
            object[] results = this.Invoke("CheckProductKey", new object[] {
                        UserName,
                        SessionKey,
                        ProductKey,
                        UpdatedKey});
            return ((AppStringReturn)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.sollevo.com/A-Qua/Remote/CheckProductKey2", RequestNamespace="http://ws.sollevo.com/A-Qua/Remote", ResponseNamespace="http://ws.sollevo.com/A-Qua/Remote", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AppStringReturn CheckProductKey2(string UserName, string SessionKey, string ProductKey, string UpdatedKey, AQuaClientApplication Application) {
            object[] results = this.Invoke("CheckProductKey2", new object[] {
                        UserName,
                        SessionKey,
                        ProductKey,
                        UpdatedKey,
                        Application});
            return ((AppStringReturn)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.sollevo.com/A-Qua/Remote/GetSchema", RequestNamespace="http://ws.sollevo.com/A-Qua/Remote", ResponseNamespace="http://ws.sollevo.com/A-Qua/Remote", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AppXMLReturn GetSchema(string UserName, string SessionKey, string SchemaName) {
            object[] results = this.Invoke("GetSchema", new object[] {
                        UserName,
                        SessionKey,
                        SchemaName});
            return ((AppXMLReturn)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.sollevo.com/A-Qua/Remote/GetJob", RequestNamespace="http://ws.sollevo.com/A-Qua/Remote", ResponseNamespace="http://ws.sollevo.com/A-Qua/Remote", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AppXMLReturn GetJob(string UserName, string SessionKey, int JobID) {
            object[] results = this.Invoke("GetJob", new object[] {
                        UserName,
                        SessionKey,
                        JobID});
            return ((AppXMLReturn)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.sollevo.com/A-Qua/Remote/GetJobPart", RequestNamespace="http://ws.sollevo.com/A-Qua/Remote", ResponseNamespace="http://ws.sollevo.com/A-Qua/Remote", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AppXMLReturn GetJobPart(string UserName, string SessionKey, int JobID, string JobPart) {
            object[] results = this.Invoke("GetJobPart", new object[] {
                        UserName,
                        SessionKey,
                        JobID,
                        JobPart});
            return ((AppXMLReturn)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.sollevo.com/A-Qua/Remote/SaveJob", RequestNamespace="http://ws.sollevo.com/A-Qua/Remote", ResponseNamespace="http://ws.sollevo.com/A-Qua/Remote", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AppXMLReturn SaveJob(string UserName, string SessionKey, System.Xml.XmlNode Job) {
            object[] results = this.Invoke("SaveJob", new object[] {
                        UserName,
                        SessionKey,
                        Job});
            return ((AppXMLReturn)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.sollevo.com/A-Qua/Remote/GetUploadToken", RequestNamespace="http://ws.sollevo.com/A-Qua/Remote", ResponseNamespace="http://ws.sollevo.com/A-Qua/Remote", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AppStringReturn GetUploadToken(string UserName, string SessionKey, int JobID, int FileID) {
            object[] results = this.Invoke("GetUploadToken", new object[] {
                        UserName,
                        SessionKey,
                        JobID,
                        FileID});
            return ((AppStringReturn)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.sollevo.com/A-Qua/Remote/GetUploadTokenWithKey", RequestNamespace="http://ws.sollevo.com/A-Qua/Remote", ResponseNamespace="http://ws.sollevo.com/A-Qua/Remote", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AppStringReturn GetUploadTokenWithKey(string UserName, string SessionKey, int JobID, int FileID, string JobKey, string UserAgent) {
            object[] results = this.Invoke("GetUploadTokenWithKey", new object[] {
                        UserName,
                        SessionKey,
                        JobID,
                        FileID,
                        JobKey,
                        UserAgent});
            return ((AppStringReturn)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.sollevo.com/A-Qua/Remote/GetUploadTokenWithKey2", RequestNamespace="http://ws.sollevo.com/A-Qua/Remote", ResponseNamespace="http://ws.sollevo.com/A-Qua/Remote", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AppStringReturn GetUploadTokenWithKey2(string UserName, string SessionKey, int JobID, int FileID, string JobKey, string EncryptedKey, string UserAgent) {
            object[] results = this.Invoke("GetUploadTokenWithKey2", new object[] {
                        UserName,
                        SessionKey,
                        JobID,
                        FileID,
                        JobKey,
                        EncryptedKey,
                        UserAgent});
            return ((AppStringReturn)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.sollevo.com/A-Qua/Remote/GetDownloadToken", RequestNamespace="http://ws.sollevo.com/A-Qua/Remote", ResponseNamespace="http://ws.sollevo.com/A-Qua/Remote", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AppStringReturn GetDownloadToken(string UserName, string SessionKey, int JobID) {
            object[] results = this.Invoke("GetDownloadToken", new object[] {
                        UserName,
                        SessionKey,
                        JobID});
            return ((AppStringReturn)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.sollevo.com/A-Qua/Remote/GetDownloadTokenWithKey", RequestNamespace="http://ws.sollevo.com/A-Qua/Remote", ResponseNamespace="http://ws.sollevo.com/A-Qua/Remote", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AppStringReturn GetDownloadTokenWithKey(string UserName, string SessionKey, int JobID, string JobKey, string UserAgent) {
            object[] results = this.Invoke("GetDownloadTokenWithKey", new object[] {
                        UserName,
                        SessionKey,
                        JobID,
                        JobKey,
                        UserAgent});
            return ((AppStringReturn)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.sollevo.com/A-Qua/Remote/GetResourceFilesList", RequestNamespace="http://ws.sollevo.com/A-Qua/Remote", ResponseNamespace="http://ws.sollevo.com/A-Qua/Remote", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AppXMLReturn GetResourceFilesList(string UserName, string SessionKey) {
            object[] results = this.Invoke("GetResourceFilesList", new object[] {
                        UserName,
                        SessionKey});
            return ((AppXMLReturn)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.sollevo.com/A-Qua/Remote/GetResourceFileToken", RequestNamespace="http://ws.sollevo.com/A-Qua/Remote", ResponseNamespace="http://ws.sollevo.com/A-Qua/Remote", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AppStringReturn GetResourceFileToken(string UserName, string SessionKey, string ResourceName, string ResourceVersion, string ResourceHash) {
            object[] results = this.Invoke("GetResourceFileToken", new object[] {
                        UserName,
                        SessionKey,
                        ResourceName,
                        ResourceVersion,
                        ResourceHash});
            return ((AppStringReturn)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.sollevo.com/A-Qua/Remote/FindMailfacility", RequestNamespace="http://ws.sollevo.com/A-Qua/Remote", ResponseNamespace="http://ws.sollevo.com/A-Qua/Remote", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AppXMLReturn FindMailfacility(string UserName, string SessionKey, string EntryZIP, string EntryCity, bool NDC, bool ADC, bool SCF, bool DDU, bool Other, string Mailclass, bool PerNews, string Mailrate, string Category, bool SortPlt, System.DateTime DropDate, int Option) {
            object[] results = this.Invoke("FindMailfacility", new object[] {
                        UserName,
                        SessionKey,
                        EntryZIP,
                        EntryCity,
                        NDC,
                        ADC,
                        SCF,
                        DDU,
                        Other,
                        Mailclass,
                        PerNews,
                        Mailrate,
                        Category,
                        SortPlt,
                        DropDate,
                        Option});
            return ((AppXMLReturn)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.sollevo.com/A-Qua/Remote/ValidateMailfacilityList", RequestNamespace="http://ws.sollevo.com/A-Qua/Remote", ResponseNamespace="http://ws.sollevo.com/A-Qua/Remote", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AppXMLReturn ValidateMailfacilityList(string UserName, string SessionKey, string MailfacilityList, string Mailclass, bool PerNews, string Mailrate, string Category, bool SortPlt, System.DateTime DropDate) {
            object[] results = this.Invoke("ValidateMailfacilityList", new object[] {
                        UserName,
                        SessionKey,
                        MailfacilityList,
                        Mailclass,
                        PerNews,
                        Mailrate,
                        Category,
                        SortPlt,
                        DropDate});
            return ((AppXMLReturn)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.sollevo.com/A-Qua/Remote/GetMailfacilityInfo", RequestNamespace="http://ws.sollevo.com/A-Qua/Remote", ResponseNamespace="http://ws.sollevo.com/A-Qua/Remote", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AppXMLReturn GetMailfacilityInfo(string UserName, string SessionKey, int MailfacilityID, int MailfacilitydiscountID, string Mailclass, bool PerNews, string Mailrate, string Category, bool SortPlt, System.DateTime DropDate) {
            object[] results = this.Invoke("GetMailfacilityInfo", new object[] {
                        UserName,
                        SessionKey,
                        MailfacilityID,
                        MailfacilitydiscountID,
                        Mailclass,
                        PerNews,
                        Mailrate,
                        Category,
                        SortPlt,
                        DropDate});
            return ((AppXMLReturn)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.sollevo.com/A-Qua/Remote/FindPAF", RequestNamespace="http://ws.sollevo.com/A-Qua/Remote", ResponseNamespace="http://ws.sollevo.com/A-Qua/Remote", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AppXMLReturn FindPAF(string UserName, string SessionKey, int PDocID, int ListID, string PAFType, bool Active, bool Recent, int OwnerID, string PAFName, string ListName) {
            object[] results = this.Invoke("FindPAF", new object[] {
                        UserName,
                        SessionKey,
                        PDocID,
                        ListID,
                        PAFType,
                        Active,
                        Recent,
                        OwnerID,
                        PAFName,
                        ListName});
            return ((AppXMLReturn)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.sollevo.com/A-Qua/Remote/FindPAF2", RequestNamespace="http://ws.sollevo.com/A-Qua/Remote", ResponseNamespace="http://ws.sollevo.com/A-Qua/Remote", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AppXMLReturn FindPAF2(string UserName, string SessionKey, int PDocID, int ListID, string PAFType, bool Active, bool Recent, string PAFCompany, string PAFName, string ListName) {
            object[] results = this.Invoke("FindPAF2", new object[] {
                        UserName,
                        SessionKey,
                        PDocID,
                        ListID,
                        PAFType,
                        Active,
                        Recent,
                        PAFCompany,
                        PAFName,
                        ListName});
            return ((AppXMLReturn)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.sollevo.com/A-Qua/Remote/GetFlatPAFAccountManagement", RequestNamespace="http://ws.sollevo.com/A-Qua/Remote", ResponseNamespace="http://ws.sollevo.com/A-Qua/Remote", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AppXMLReturn GetFlatPAFAccountManagement(string UserName, string SessionKey, int PDocID) {
            object[] results = this.Invoke("GetFlatPAFAccountManagement", new object[] {
                        UserName,
                        SessionKey,
                        PDocID});
            return ((AppXMLReturn)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.sollevo.com/A-Qua/Remote/GetPaymentOptions", RequestNamespace="http://ws.sollevo.com/A-Qua/Remote", ResponseNamespace="http://ws.sollevo.com/A-Qua/Remote", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AppXMLReturn GetPaymentOptions(string UserName, string SessionKey) {
            object[] results = this.Invoke("GetPaymentOptions", new object[] {
                        UserName,
                        SessionKey});
            return ((AppXMLReturn)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.sollevo.com/A-Qua/Remote/CalculateIMServiceType", RequestNamespace="http://ws.sollevo.com/A-Qua/Remote", ResponseNamespace="http://ws.sollevo.com/A-Qua/Remote", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AppStringReturn CalculateIMServiceType(string UserName, string SessionKey, string MailClass, string MailRate, string Category, int AddressCorrectionTypeID, string ImbLevel, bool Tracing) {
            object[] results = this.Invoke("CalculateIMServiceType", new object[] {
                        UserName,
                        SessionKey,
                        MailClass,
                        MailRate,
                        Category,
                        AddressCorrectionTypeID,
                        ImbLevel,
                        Tracing});
            return ((AppStringReturn)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ws.sollevo.com/A-Qua/Remote/GetCommonListItems", RequestNamespace="http://ws.sollevo.com/A-Qua/Remote", ResponseNamespace="http://ws.sollevo.com/A-Qua/Remote", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public AppXMLReturn GetCommonListItems(string UserName, string SessionKey) {
            object[] results = this.Invoke("GetCommonListItems", new object[] {
                        UserName,
                        SessionKey});
            return ((AppXMLReturn)(results[0]));
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ws.sollevo.com/A-Qua/Remote")]
    public partial class AppError {
        
        private int numberField;
        
        private string messageField;
        
        private AppErrorTypeEnum typeField;
        
        /// <remarks/>
        public int Number {
            get {
                return this.numberField;
            }
            set {
                this.numberField = value;
            }
        }
        
        /// <remarks/>
        public string Message {
            get {
                return this.messageField;
            }
            set {
                this.messageField = value;
            }
        }
        
        /// <remarks/>
        public AppErrorTypeEnum Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ws.sollevo.com/A-Qua/Remote")]
    public partial class AppURL {
        
        private string serviceField;
        
        private string appRootField;
        
        /// <remarks/>
        public string Service {
            get {
                return this.serviceField;
            }
            set {
                this.serviceField = value;
            }
        }
        
        /// <remarks/>
        public string AppRoot {
            get {
                return this.appRootField;
            }
            set {
                this.appRootField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ws.sollevo.com/A-Qua/Remote")]
    public partial class AppMessage {
        
        private string messageField;
        
        /// <remarks/>
        public string Message {
            get {
                return this.messageField;
            }
            set {
                this.messageField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ws.sollevo.com/A-Qua/Remote")]
    public partial class AppMessage2 {
        
        private int messageIDField;
        
        private string messageTypeField;
        
        private string messageField;
        
        private string messageDataField;
        
        /// <remarks/>
        public int MessageID {
            get {
                return this.messageIDField;
            }
            set {
                this.messageIDField = value;
            }
        }
        
        /// <remarks/>
        public string MessageType {
            get {
                return this.messageTypeField;
            }
            set {
                this.messageTypeField = value;
            }
        }
        
        /// <remarks/>
        public string Message {
            get {
                return this.messageField;
            }
            set {
                this.messageField = value;
            }
        }
        
        /// <remarks/>
        public string MessageData {
            get {
                return this.messageDataField;
            }
            set {
                this.messageDataField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ws.sollevo.com/A-Qua/Remote")]
    public partial class AppLoginResponse {
        
        private AppError appErrorField;
        
        private string sessionKeyField;
        
        private AppURL appURLField;
        
        private AppMessage[] appMessagesField;
        
        /// <remarks/>
        public AppError AppError {
            get {
                return this.appErrorField;
            }
            set {
                this.appErrorField = value;
            }
        }
        
        /// <remarks/>
        public string SessionKey {
            get {
                return this.sessionKeyField;
            }
            set {
                this.sessionKeyField = value;
            }
        }
        
        /// <remarks/>
        public AppURL AppURL {
            get {
                return this.appURLField;
            }
            set {
                this.appURLField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("AppMessage")]
        public AppMessage[] AppMessages {
            get {
                return this.appMessagesField;
            }
            set {
                this.appMessagesField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ws.sollevo.com/A-Qua/Remote")]
    public partial class AppLoginResponse2 {
        
        private AppError appErrorField;
        
        private string sessionKeyField;
        
        private AppURL appURLField;
        
        private AppMessage2[] appMessagesField;
        
        /// <remarks/>
        public AppError AppError {
            get {
                return this.appErrorField;
            }
            set {
                this.appErrorField = value;
            }
        }
        
        /// <remarks/>
        public string SessionKey {
            get {
                return this.sessionKeyField;
            }
            set {
                this.sessionKeyField = value;
            }
        }
        
        /// <remarks/>
        public AppURL AppURL {
            get {
                return this.appURLField;
            }
            set {
                this.appURLField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("AppMessage2")]
        public AppMessage2[] AppMessages {
            get {
                return this.appMessagesField;
            }
            set {
                this.appMessagesField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ws.sollevo.com/A-Qua/Remote")]
    public partial class AppXMLReturn {
        
        private AppError appErrorField;
        
        private string sessionKeyField;
        
        private System.Xml.XmlNode valueField;
        
        /// <remarks/>
        public AppError AppError {
            get {
                return this.appErrorField;
            }
            set {
                this.appErrorField = value;
            }
        }
        
        /// <remarks/>
        public string SessionKey {
            get {
                return this.sessionKeyField;
            }
            set {
                this.sessionKeyField = value;
            }
        }
        
        /// <remarks/>
        public System.Xml.XmlNode Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ws.sollevo.com/A-Qua/Remote")]
    public partial class AppStringReturn {
        
        private AppError appErrorField;
        
        private string sessionKeyField;
        
        private string valueField;
        
        /// <remarks/>
        public AppError AppError {
            get {
                return this.appErrorField;
            }
            set {
                this.appErrorField = value;
            }
        }
        
        /// <remarks/>
        public string SessionKey {
            get {
                return this.sessionKeyField;
            }
            set {
                this.sessionKeyField = value;
            }
        }
        
        /// <remarks/>
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ws.sollevo.com/A-Qua/Remote")]
    public partial class AppIntegerReturn {
        
        private AppError appErrorField;
        
        private string sessionKeyField;
        
        private int valueField;
        
        /// <remarks/>
        public AppError AppError {
            get {
                return this.appErrorField;
            }
            set {
                this.appErrorField = value;
            }
        }
        
        /// <remarks/>
        public string SessionKey {
            get {
                return this.sessionKeyField;
            }
            set {
                this.sessionKeyField = value;
            }
        }
        
        /// <remarks/>
        public int Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ws.sollevo.com/A-Qua/Remote")]
    public enum AQuaClientApplication {
        
        /// <remarks/>
        Adrack,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://ws.sollevo.com/A-Qua/Remote")]
    public enum AppErrorTypeEnum {
        
        /// <remarks/>
        Simple,
        
        /// <remarks/>
        Detailed,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void AssignIMSerialRangeCompletedEventHandler(object sender, AssignIMSerialRangeCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void CalculateIMServiceTypeCompletedEventHandler(object sender, CalculateIMServiceTypeCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void ChangePasswordCompletedEventHandler(object sender, ChangePasswordCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void CheckProductKey2CompletedEventHandler(object sender, CheckProductKey2CompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void CheckProductKeyCompletedEventHandler(object sender, CheckProductKeyCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void ConfirmFileDownloadCompletedEventHandler(object sender, ConfirmFileDownloadCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void FindEntrypointCompletedEventHandler(object sender, FindEntrypointCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void FindFieldMappingByKeyCompletedEventHandler(object sender, FindFieldMappingByKeyCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void FindFieldMappingCompletedEventHandler(object sender, FindFieldMappingCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void FindJobAdvanced2CompletedEventHandler(object sender, FindJobAdvanced2CompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void FindJobAdvancedCompletedEventHandler(object sender, FindJobAdvancedCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void FindJobCompletedEventHandler(object sender, FindJobCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void FindMailfacilityCompletedEventHandler(object sender, FindMailfacilityCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void FindPAF2CompletedEventHandler(object sender, FindPAF2CompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void FindPAFAccountManagementCompletedEventHandler(object sender, FindPAFAccountManagementCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void FindPAFCompletedEventHandler(object sender, FindPAFCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void FindPafRequestAccountManagementCompletedEventHandler(object sender, FindPafRequestAccountManagementCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void ForceLogoutCompletedEventHandler(object sender, ForceLogoutCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class AssignIMSerialRangeCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal AssignIMSerialRangeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public AppXMLReturn Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((AppXMLReturn)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class CalculateIMServiceTypeCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal CalculateIMServiceTypeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public AppStringReturn Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((AppStringReturn)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ChangePasswordCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal ChangePasswordCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public AppIntegerReturn Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((AppIntegerReturn)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class CheckProductKey2CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal CheckProductKey2CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public AppStringReturn Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((AppStringReturn)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class CheckProductKeyCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal CheckProductKeyCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public AppStringReturn Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((AppStringReturn)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ConfirmFileDownloadCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal ConfirmFileDownloadCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public AppIntegerReturn Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((AppIntegerReturn)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FindEntrypointCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal FindEntrypointCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public AppXMLReturn Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((AppXMLReturn)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FindFieldMappingByKeyCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal FindFieldMappingByKeyCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public AppXMLReturn Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((AppXMLReturn)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FindFieldMappingCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal FindFieldMappingCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public AppXMLReturn Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((AppXMLReturn)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FindJobAdvanced2CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal FindJobAdvanced2CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public AppXMLReturn Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((AppXMLReturn)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FindJobAdvancedCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal FindJobAdvancedCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public AppXMLReturn Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((AppXMLReturn)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FindJobCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal FindJobCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public AppXMLReturn Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((AppXMLReturn)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FindMailfacilityCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal FindMailfacilityCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public AppXMLReturn Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((AppXMLReturn)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FindPAF2CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal FindPAF2CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public AppXMLReturn Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((AppXMLReturn)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FindPAFAccountManagementCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal FindPAFAccountManagementCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public AppXMLReturn Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((AppXMLReturn)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FindPAFCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal FindPAFCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public AppXMLReturn Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((AppXMLReturn)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class FindPafRequestAccountManagementCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal FindPafRequestAccountManagementCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public AppXMLReturn Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((AppXMLReturn)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ForceLogoutCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal ForceLogoutCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public AppIntegerReturn Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((AppIntegerReturn)(this.results[0]));
            }
        }
    }
}
