#pragma warning disable 1591

namespace IxlaRix.View {
    
    
    /// <summary>
    /// AccountLoginView
    /// </summary>
    public partial class AccountLoginView : System.Windows.Window, System.Windows.Markup.IComponentConnector {
        
        #line default
        #line hidden
        
        #line 22 "..\..\..\AccountLoginView.xaml"
        internal MControls.Controls.MButton btn;
        
        #line default
        #line hidden
        
        #line 25 "..\..\..\AccountLoginView.xaml"
        internal System.Windows.Controls.Grid mask;
        
        #line default
        #line hidden
        
        private bool _contentLoaded;
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/IxlaRix;component/view/accountloginview.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\AccountLoginView.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.btn = ((MControls.Controls.MButton)(target));
            return;
            case 2:
            this.mask = ((System.Windows.Controls.Grid)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
