#pragma warning disable 1591

namespace IxlaRix {
    
    
    /// <summary>
    /// MainView
    /// </summary>
    public partial class MainView : MControls.Controls.MBaseWindow, System.Windows.Markup.IComponentConnector {
        
        
        #line 46 "..\..\..\View\MainView.xaml"
        internal IxlaRix.MainView win;
        
        #line default
        #line hidden
        
        
        #line 53 "..\..\..\View\MainView.xaml"
        internal System.Windows.FrameworkElement ProxyElement;
        
        #line default
        #line hidden
        
        
        #line 92 "..\..\..\View\MainView.xaml"
        internal MControls.Controls.MButton BtnNewCard;
        
        #line default
        #line hidden
        
        
        #line 111 "..\..\..\View\MainView.xaml"
        internal System.Windows.Controls.TreeView PersonalTree;
        
        #line default
        #line hidden
        
        
        #line 142 "..\..\..\View\MainView.xaml"
        internal MControls.Controls.MButton msgBtn;
        
        #line default
        #line hidden
        
        
        #line 204 "..\..\..\View\MainView.xaml"
        internal System.Windows.Controls.Grid userSetting;
        
        #line default
        #line hidden
        
        
        #line 208 "..\..\..\View\MainView.xaml"
        internal System.Windows.Controls.Border userSetting1;
        
        #line default
        #line hidden
        
        
        #line 230 "..\..\..\View\MainView.xaml"
        internal System.Windows.Controls.Border userSetting2;
        
        #line default
        #line hidden
        
        
        #line 292 "..\..\..\View\MainView.xaml"
        internal System.Windows.Controls.Grid cardDetailGd;
        
        #line default
        #line hidden
        
        
        #line 323 "..\..\..\View\MainView.xaml"
        internal System.Windows.Controls.Border Infobd;
        
        #line default
        #line hidden
        
        
        #line 326 "..\..\..\View\MainView.xaml"
        internal System.Windows.Controls.DataGrid dg;
        
        #line default
        #line hidden
        
        
        #line 364 "..\..\..\View\MainView.xaml"
        internal System.Windows.Controls.DataGridTemplateColumn ImgTemplateColumn;
        
        #line default
        #line hidden
        
        
        #line 416 "..\..\..\View\MainView.xaml"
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
            System.Uri resourceLocater = new System.Uri("/IxlaRix;component/view/mainview.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\View\MainView.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1021:AvoidOutParameters")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily")]
        internal System.Delegate _CreateDelegate(System.Type delegateType, string handler) {
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily")]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.win = ((IxlaRix.MainView)(target));
            return;
            case 2:
            this.ProxyElement = ((System.Windows.FrameworkElement)(target));
            return;
            case 3:
            this.BtnNewCard = ((MControls.Controls.MButton)(target));
            return;
            case 4:
            this.PersonalTree = ((System.Windows.Controls.TreeView)(target));
            return;
            case 5:
            this.msgBtn = ((MControls.Controls.MButton)(target));
            return;
            case 6:
            this.userSetting = ((System.Windows.Controls.Grid)(target));
            return;
            case 7:
            this.userSetting1 = ((System.Windows.Controls.Border)(target));
            return;
            case 8:
            this.userSetting2 = ((System.Windows.Controls.Border)(target));
            return;
            case 9:
            this.cardDetailGd = ((System.Windows.Controls.Grid)(target));
            return;
            case 10:
            this.Infobd = ((System.Windows.Controls.Border)(target));
            return;
            case 11:
            this.dg = ((System.Windows.Controls.DataGrid)(target));
            return;
            case 12:
            this.ImgTemplateColumn = ((System.Windows.Controls.DataGridTemplateColumn)(target));
            return;
            case 13:
            this.mask = ((System.Windows.Controls.Grid)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
