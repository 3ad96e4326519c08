/*
 * Loads a WPF user control's layout from a relative resource URI and keeps typed references to its
 * named grids, text blocks, buttons, borders, progress bars, combo box and list view. The
 * constructor runs RuntimeProtection.ModuleGuard.Initialize and then InitializeComponent. During
 * LoadComponent, WPF calls Connect once for each numeric connection id. Connect either stores the
 * element for that id in the matching internal field or, for six column headers, attaches a
 * handler that keeps a column at least 100 units wide. The view model arrives later through a MEF
 * property import that writes DataContext. Because of the Shared creation policy, the container
 * hands the same control instance to every importer of the export.
 */
#pragma checksum "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml" "{406ea660-64cf-4c82-b6f0-42d48172a799}" "32137C2602B01A5A85DFA53B1580971D13F752BA02C4F0DF3F87B4D4093CF51E"

using SM.SearchNRecovery.ViewModels;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Media.Media3D;
using System.Windows.Media.TextFormatting;


namespace SM.SearchNRecovery
{
    /// <summary>
    /// Interaction logic for SearchAndRecoverWizardControl.xaml
    /// </summary>
    [System.ComponentModel.Composition.Export("SearchAndRecoverWizardControl")]
    [System.ComponentModel.Composition.PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.Shared)]
    public class SearchAndRecoverWizardControl : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector {
        
        
        #line 51 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// Grid stored by Connect for id 1; it stays null until LoadComponent reaches that element.
        /// The #line directives around each declaration point the debugger and error list at the
        /// markup element, and #line hidden hides the lines that follow.
        /// </summary>
        internal System.Windows.Controls.Grid RecoveryCompleteState;
        
        #line default
        #line hidden
        
        
        #line 81 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// Grid for id 2; internal, so other classes in this assembly can reach it once Connect has
        /// run.
        /// </summary>
        internal System.Windows.Controls.Grid Header6;
        
        #line default
        #line hidden
        
        
        #line 140 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// Grid stored for id 3; Connect's cast throws InvalidCastException if the element with
        /// this id is not a Grid.
        /// </summary>
        internal System.Windows.Controls.Grid PreAnalysis5;
        
        #line default
        #line hidden
        
        
        #line 143 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// Grid stored for id 4, directly after PreAnalysis5, matching the order of ids in Connect.
        /// </summary>
        internal System.Windows.Controls.Grid PreAnalyzePanel5;
        
        #line default
        #line hidden
        
        
        #line 194 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// TextBlock stored for id 5; null when read before InitializeComponent has loaded the
        /// markup.
        /// </summary>
        internal System.Windows.Controls.TextBlock ToolTitle6;
        
        #line default
        #line hidden
        
        
        #line 207 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// Button stored for id 6; no click handler is attached to it in Connect, so any command or
        /// handler must come from the markup itself.
        /// </summary>
        internal System.Windows.Controls.Button Optimizebutton4;
        
        #line default
        #line hidden
        
        
        #line 227 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// TextBlock stored for id 7.
        /// </summary>
        internal System.Windows.Controls.TextBlock textBlock16;
        
        #line default
        #line hidden
        
        
        #line 252 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// ProgressBar stored for id 8; nothing in this class writes its Value, so any progress
        /// shown comes from markup bindings against the DataContext.
        /// </summary>
        internal System.Windows.Controls.ProgressBar TotalProgress5;
        
        #line default
        #line hidden
        
        
        #line 268 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// TextBlock stored for id 9; the suffix is part of its markup name and must match exactly
        /// for the field to keep its id.
        /// </summary>
        internal System.Windows.Controls.TextBlock textBlock18_Copy5;
        
        #line default
        #line hidden
        
        
        #line 286 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// Grid stored for id 10; it opens a run of four text blocks, ids 11 to 14.
        /// </summary>
        internal System.Windows.Controls.Grid InitialState6;
        
        #line default
        #line hidden
        
        
        #line 291 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// TextBlock stored for id 11.
        /// </summary>
        internal System.Windows.Controls.TextBlock textBlock17;
        
        #line default
        #line hidden
        
        
        #line 302 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// TextBlock stored for id 12.
        /// </summary>
        internal System.Windows.Controls.TextBlock textBlock25;
        
        #line default
        #line hidden
        
        
        #line 313 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// TextBlock stored for id 13.
        /// </summary>
        internal System.Windows.Controls.TextBlock textBlock26;
        
        #line default
        #line hidden
        
        
        #line 324 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// TextBlock stored for id 14, the last id before RecoveryCanceledState starts the next
        /// group of fields.
        /// </summary>
        internal System.Windows.Controls.TextBlock textBlock27;
        
        #line default
        #line hidden
        
        
        #line 338 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// Grid stored for id 15; like RecoveryCompleteState, it is followed by its own header,
        /// panel, title, button and text fields.
        /// </summary>
        internal System.Windows.Controls.Grid RecoveryCanceledState;
        
        #line default
        #line hidden
        
        
        #line 368 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// Grid stored for id 16.
        /// </summary>
        internal System.Windows.Controls.Grid Header3;
        
        #line default
        #line hidden
        
        
        #line 427 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// Grid stored for id 17.
        /// </summary>
        internal System.Windows.Controls.Grid PreAnalysis3;
        
        #line default
        #line hidden
        
        
        #line 430 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// Grid stored for id 18.
        /// </summary>
        internal System.Windows.Controls.Grid PreAnalyzePanel3;
        
        #line default
        #line hidden
        
        
        #line 481 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// TextBlock stored for id 19.
        /// </summary>
        internal System.Windows.Controls.TextBlock ToolTitle3;
        
        #line default
        #line hidden
        
        
        #line 494 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// Button stored for id 20; as with the other buttons, Connect assigns it but wires no
        /// event here.
        /// </summary>
        internal System.Windows.Controls.Button Optimizebutton2;
        
        #line default
        #line hidden
        
        
        #line 514 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// TextBlock stored for id 21.
        /// </summary>
        internal System.Windows.Controls.TextBlock textBlock24;
        
        #line default
        #line hidden
        
        
        #line 539 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// TextBlock stored for id 22.
        /// </summary>
        internal System.Windows.Controls.TextBlock textBlock18_Copy3;
        
        #line default
        #line hidden
        
        
        #line 557 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// Grid stored for id 23; it precedes four text blocks, ids 24 to 27.
        /// </summary>
        internal System.Windows.Controls.Grid InitialState3;
        
        #line default
        #line hidden
        
        
        #line 562 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// TextBlock stored for id 24.
        /// </summary>
        internal System.Windows.Controls.TextBlock textBlock1;
        
        #line default
        #line hidden
        
        
        #line 572 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// TextBlock stored for id 25.
        /// </summary>
        internal System.Windows.Controls.TextBlock textBlock2;
        
        #line default
        #line hidden
        
        
        #line 584 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// TextBlock stored for id 26.
        /// </summary>
        internal System.Windows.Controls.TextBlock textBlock14;
        
        #line default
        #line hidden
        
        
        #line 595 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// TextBlock stored for id 27.
        /// </summary>
        internal System.Windows.Controls.TextBlock textBlock15;
        
        #line default
        #line hidden
        
        
        #line 609 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// Grid stored for id 28; it begins the group whose members run to textBlock23 at id 41.
        /// </summary>
        internal System.Windows.Controls.Grid RecoveryInProgressState;
        
        #line default
        #line hidden
        
        
        #line 641 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// Grid stored for id 29.
        /// </summary>
        internal System.Windows.Controls.Grid Header5;
        
        #line default
        #line hidden
        
        
        #line 700 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// Grid stored for id 30.
        /// </summary>
        internal System.Windows.Controls.Grid PreAnalysis4;
        
        #line default
        #line hidden
        
        
        #line 703 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// Grid stored for id 31.
        /// </summary>
        internal System.Windows.Controls.Grid PreAnalyzePanel4;
        
        #line default
        #line hidden
        
        
        #line 767 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// Button stored for id 32; the group has no ToolTitle field, so this button directly
        /// follows the panel in id order.
        /// </summary>
        internal System.Windows.Controls.Button Optimizebutton3;
        
        #line default
        #line hidden
        
        
        #line 804 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// ProgressBar stored for id 33; its value is not set from this class.
        /// </summary>
        internal System.Windows.Controls.ProgressBar TotalProgress4;
        
        #line default
        #line hidden
        
        
        #line 820 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// TextBlock stored for id 34.
        /// </summary>
        internal System.Windows.Controls.TextBlock textBlock18_Copy4;
        
        #line default
        #line hidden
        
        
        #line 838 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// Grid stored for id 35; the six text blocks after it take ids 36 to 41.
        /// </summary>
        internal System.Windows.Controls.Grid InitialState4;
        
        #line default
        #line hidden
        
        
        #line 843 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// TextBlock stored for id 36; it differs from textBlock18_Copy and its numbered variants,
        /// which are separate elements with their own ids.
        /// </summary>
        internal System.Windows.Controls.TextBlock textBlock18;
        
        #line default
        #line hidden
        
        
        #line 856 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// TextBlock stored for id 37.
        /// </summary>
        internal System.Windows.Controls.TextBlock textBlock19;
        
        #line default
        #line hidden
        
        
        #line 867 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// TextBlock stored for id 38.
        /// </summary>
        internal System.Windows.Controls.TextBlock textBlock20;
        
        #line default
        #line hidden
        
        
        #line 878 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// TextBlock stored for id 39.
        /// </summary>
        internal System.Windows.Controls.TextBlock textBlock21;
        
        #line default
        #line hidden
        
        
        #line 889 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// TextBlock stored for id 40.
        /// </summary>
        internal System.Windows.Controls.TextBlock textBlock22;
        
        #line default
        #line hidden
        
        
        #line 900 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// TextBlock stored for id 41.
        /// </summary>
        internal System.Windows.Controls.TextBlock textBlock23;
        
        #line default
        #line hidden
        
        
        #line 913 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// Grid stored for id 42; the fields from here to FileRecoveryList, ids 42 to 51, come
        /// right before the six header ids that get the width handler.
        /// </summary>
        internal System.Windows.Controls.Grid SearchCompleteState;
        
        #line default
        #line hidden
        
        
        #line 949 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// Grid stored for id 43.
        /// </summary>
        internal System.Windows.Controls.Grid ScanCompleteHeader;
        
        #line default
        #line hidden
        
        
        #line 972 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// Grid stored for id 44.
        /// </summary>
        internal System.Windows.Controls.Grid ResultsPanel1;
        
        #line default
        #line hidden
        
        
        #line 977 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// TextBlock stored for id 45; this class never writes its Text, so any content comes from
        /// markup or bindings.
        /// </summary>
        internal System.Windows.Controls.TextBlock ResultsText;
        
        #line default
        #line hidden
        
        
        #line 1000 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// TextBlock stored for id 46; like ResultsText, it is only assigned here.
        /// </summary>
        internal System.Windows.Controls.TextBlock ResultsItemsSelectedCount;
        
        #line default
        #line hidden
        
        
        #line 1040 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// Button stored for id 47.
        /// </summary>
        internal System.Windows.Controls.Button Optimizebutton1_Copy;
        
        #line default
        #line hidden
        
        
        #line 1067 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// Grid stored for id 48.
        /// </summary>
        internal System.Windows.Controls.Grid ListArea;
        
        #line default
        #line hidden
        
        
        #line 1081 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// Grid stored for id 49.
        /// </summary>
        internal System.Windows.Controls.Grid IssuesHeader;
        
        #line default
        #line hidden
        
        
        #line 1088 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// TextBlock stored for id 50.
        /// </summary>
        internal System.Windows.Controls.TextBlock TabName;
        
        #line default
        #line hidden
        
        
        #line 1098 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// ListView stored for id 51. The next six ids, 52 to 57, are column headers that get
        /// HandleNameColumnHeaderSizeChanged rather than a field.
        /// </summary>
        internal System.Windows.Controls.ListView FileRecoveryList;
        
        #line default
        #line hidden
        
        
        #line 1199 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// Grid stored for id 58; ids pick up again here after the six header hookups.
        /// </summary>
        internal System.Windows.Controls.Grid SearchingCanceledState;
        
        #line default
        #line hidden
        
        
        #line 1227 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// Grid stored for id 59.
        /// </summary>
        internal System.Windows.Controls.Grid Header1;
        
        #line default
        #line hidden
        
        
        #line 1286 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// Grid stored for id 60.
        /// </summary>
        internal System.Windows.Controls.Grid PreAnalysis1;
        
        #line default
        #line hidden
        
        
        #line 1289 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// Grid stored for id 61.
        /// </summary>
        internal System.Windows.Controls.Grid PreAnalyzePanel1;
        
        #line default
        #line hidden
        
        
        #line 1341 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// TextBlock stored for id 62.
        /// </summary>
        internal System.Windows.Controls.TextBlock ToolTitle1;
        
        #line default
        #line hidden
        
        
        #line 1354 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// TextBlock stored for id 63.
        /// </summary>
        internal System.Windows.Controls.TextBlock textBlock9;
        
        #line default
        #line hidden
        
        
        /// <summary>
        /// ProgressBar stored for id 64. It sits after the preceding #line hidden with no mapping
        /// of its own, so the debugger steps over its declaration.
        /// </summary>
        internal System.Windows.Controls.ProgressBar TotalProgress2;
        
        
        #line 1379 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// TextBlock stored for id 65.
        /// </summary>
        internal System.Windows.Controls.TextBlock textBlock18_Copy1;
        
        #line default
        #line hidden
        
        
        #line 1398 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// Grid stored for id 66; the four text blocks after it hold ids 67 to 70.
        /// </summary>
        internal System.Windows.Controls.Grid InitialState1;
        
        #line default
        #line hidden
        
        
        #line 1414 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// TextBlock stored for id 67.
        /// </summary>
        internal System.Windows.Controls.TextBlock textBlock3;
        
        #line default
        #line hidden
        
        
        #line 1425 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// TextBlock stored for id 68.
        /// </summary>
        internal System.Windows.Controls.TextBlock textBlock4;
        
        #line default
        #line hidden
        
        
        #line 1436 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// TextBlock stored for id 69.
        /// </summary>
        internal System.Windows.Controls.TextBlock textBlock5;
        
        #line default
        #line hidden
        
        
        #line 1447 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// TextBlock stored for id 70.
        /// </summary>
        internal System.Windows.Controls.TextBlock textBlock6;
        
        #line default
        #line hidden
        
        
        #line 1463 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// Grid stored for id 71; its group runs through textBlock13 at id 84.
        /// </summary>
        internal System.Windows.Controls.Grid SearchingInProgressState;
        
        #line default
        #line hidden
        
        
        #line 1500 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// Grid stored for id 72.
        /// </summary>
        internal System.Windows.Controls.Grid Header2;
        
        #line default
        #line hidden
        
        
        #line 1558 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// Grid stored for id 73.
        /// </summary>
        internal System.Windows.Controls.Grid PreAnalysis2;
        
        #line default
        #line hidden
        
        
        #line 1561 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// Grid stored for id 74.
        /// </summary>
        internal System.Windows.Controls.Grid PreAnalyzePanel2;
        
        #line default
        #line hidden
        
        
        #line 1623 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// Button stored for id 75; it is a different element from Optimizebutton1_Copy at id 47.
        /// </summary>
        internal System.Windows.Controls.Button Optimizebutton1;
        
        #line default
        #line hidden
        
        
        #line 1660 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// ProgressBar stored for id 76.
        /// </summary>
        internal System.Windows.Controls.ProgressBar TotalProgress3;
        
        #line default
        #line hidden
        
        
        #line 1676 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// TextBlock stored for id 77.
        /// </summary>
        internal System.Windows.Controls.TextBlock textBlock18_Copy2;
        
        #line default
        #line hidden
        
        
        #line 1695 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// Grid stored for id 78; six text blocks follow, ids 79 to 84.
        /// </summary>
        internal System.Windows.Controls.Grid InitialState2;
        
        #line default
        #line hidden
        
        
        #line 1711 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// TextBlock stored for id 79.
        /// </summary>
        internal System.Windows.Controls.TextBlock textBlock7;
        
        #line default
        #line hidden
        
        
        #line 1722 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// TextBlock stored for id 80.
        /// </summary>
        internal System.Windows.Controls.TextBlock textBlock8;
        
        #line default
        #line hidden
        
        
        #line 1733 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// TextBlock stored for id 81; textBlock9 is not in this run because it holds id 63.
        /// </summary>
        internal System.Windows.Controls.TextBlock textBlock10;
        
        #line default
        #line hidden
        
        
        #line 1744 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// TextBlock stored for id 82.
        /// </summary>
        internal System.Windows.Controls.TextBlock textBlock11;
        
        #line default
        #line hidden
        
        
        #line 1755 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// TextBlock stored for id 83.
        /// </summary>
        internal System.Windows.Controls.TextBlock textBlock12;
        
        #line default
        #line hidden
        
        
        #line 1766 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// TextBlock stored for id 84.
        /// </summary>
        internal System.Windows.Controls.TextBlock textBlock13;
        
        #line default
        #line hidden
        
        
        #line 1780 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// Grid stored for id 85; the group it starts ends with button1 at id 93.
        /// </summary>
        internal System.Windows.Controls.Grid InitialState;
        
        #line default
        #line hidden
        
        
        #line 1812 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// Grid stored for id 86.
        /// </summary>
        internal System.Windows.Controls.Grid Header4;
        
        #line default
        #line hidden
        
        
        #line 1872 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// Grid stored for id 87.
        /// </summary>
        internal System.Windows.Controls.Grid PreAnalysis;
        
        #line default
        #line hidden
        
        
        #line 1875 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// Grid stored for id 88.
        /// </summary>
        internal System.Windows.Controls.Grid PreAnalyzePanel;
        
        #line default
        #line hidden
        
        
        #line 1927 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// Button stored for id 89.
        /// </summary>
        internal System.Windows.Controls.Button Optimizebutton;
        
        #line default
        #line hidden
        
        
        #line 1952 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// TextBlock stored for id 90.
        /// </summary>
        internal System.Windows.Controls.TextBlock textBlock18_Copy;
        
        #line default
        #line hidden
        
        
        #line 1970 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// Grid stored for id 91.
        /// </summary>
        internal System.Windows.Controls.Grid InitialState5;
        
        #line default
        #line hidden
        
        
        #line 1975 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// ComboBox stored for id 92. Its items and selection are not touched in this class, so
        /// they come from markup or bindings.
        /// </summary>
        internal System.Windows.Controls.ComboBox comboBox;
        
        #line default
        #line hidden
        
        
        #line 1993 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// Button stored for id 93.
        /// </summary>
        internal System.Windows.Controls.Button button1;
        
        #line default
        #line hidden
        
        
        #line 2023 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// Border stored for id 94; the two buttons after it take ids 95 and 96.
        /// </summary>
        internal System.Windows.Controls.Border FooterArea;
        
        #line default
        #line hidden
        
        
        #line 2034 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// Button stored for id 95.
        /// </summary>
        internal System.Windows.Controls.Button button2;
        
        #line default
        #line hidden
        
        
        #line 2044 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// Button stored for id 96.
        /// </summary>
        internal System.Windows.Controls.Button button3;
        
        #line default
        #line hidden
        
        
        #line 2055 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// Grid stored for id 97; it leads a group of a backdrop border, a content border, two text
        /// blocks and a button, ids 98 to 102.
        /// </summary>
        internal System.Windows.Controls.Grid SearchOptionsIncompleteDialog;
        
        #line default
        #line hidden
        
        
        #line 2081 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// Border stored for id 98.
        /// </summary>
        internal System.Windows.Controls.Border Transparentback;
        
        #line default
        #line hidden
        
        
        #line 2084 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// Border stored for id 99.
        /// </summary>
        internal System.Windows.Controls.Border BorderContent;
        
        #line default
        #line hidden
        
        
        #line 2096 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// TextBlock stored for id 100.
        /// </summary>
        internal System.Windows.Controls.TextBlock HeaderText;
        
        #line default
        #line hidden
        
        
        #line 2109 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// TextBlock stored for id 101; no other group in this block has a Message field.
        /// </summary>
        internal System.Windows.Controls.TextBlock Message;
        
        #line default
        #line hidden
        
        
        #line 2121 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// Button stored for id 102.
        /// </summary>
        internal System.Windows.Controls.Button OKbutton;
        
        #line default
        #line hidden
        
        
        #line 2139 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// Grid stored for id 103; its group repeats the border, border, text and button shape, ids
        /// 104 to 107, without a message text block.
        /// </summary>
        internal System.Windows.Controls.Grid BadSaveLocationDialog;
        
        #line default
        #line hidden
        
        
        #line 2160 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// Border stored for id 104.
        /// </summary>
        internal System.Windows.Controls.Border Transparentback1;
        
        #line default
        #line hidden
        
        
        #line 2163 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// Border stored for id 105.
        /// </summary>
        internal System.Windows.Controls.Border Content1;
        
        #line default
        #line hidden
        
        
        #line 2175 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// TextBlock stored for id 106.
        /// </summary>
        internal System.Windows.Controls.TextBlock HeaderText1;
        
        #line default
        #line hidden
        
        
        #line 2190 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// Button stored for id 107.
        /// </summary>
        internal System.Windows.Controls.Button OKbutton1;
        
        #line default
        #line hidden
        
        
        #line 2201 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// Grid stored for id 108; its group runs to Browsebutton at id 113, the highest id Connect
        /// handles.
        /// </summary>
        internal System.Windows.Controls.Grid NotEnoughSpaceDialog;
        
        #line default
        #line hidden
        
        
        #line 2222 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// Border stored for id 109.
        /// </summary>
        internal System.Windows.Controls.Border Transparentback2;
        
        #line default
        #line hidden
        
        
        #line 2225 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// Border stored for id 110.
        /// </summary>
        internal System.Windows.Controls.Border Content2;
        
        #line default
        #line hidden
        
        
        #line 2237 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// TextBlock stored for id 111.
        /// </summary>
        internal System.Windows.Controls.TextBlock HeaderText2;
        
        #line default
        #line hidden
        
        
        #line 2252 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// Button stored for id 112; the name skips OKbutton2, so code must use this exact name.
        /// </summary>
        internal System.Windows.Controls.Button OKbutton3;
        
        #line default
        #line hidden
        
        
        #line 2263 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
        /// <summary>
        /// Button stored for id 113; Connect has no case above this id.
        /// </summary>
        internal System.Windows.Controls.Button Browsebutton;
        
        #line default
        #line hidden
        
        /// <summary>
        /// Makes InitializeComponent load the markup at most once per instance. InitializeComponent
        /// sets it to true before calling LoadComponent, so a second call returns at once instead
        /// of loading and connecting the fields again.
        /// </summary>
        private bool _contentLoaded;

        /// <summary>
        /// Runs when MEF creates the shared export, or when code constructs the control directly;
        /// either way the markup is loaded before the constructor returns.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SearchAndRecoverWizardControl()
        {
            // Runs before InitializeComponent, so it completes before any markup is parsed or any
            // field is assigned through Connect.
            RuntimeProtection.ModuleGuard.Initialize();
            // After this call every field whose id appeared in the markup is set. DataContext is
            // still unset here, because MEF fills property imports only after the constructor
            // finishes.
            this.InitializeComponent();
        }

        /// <summary>
        /// MEF property import matched by the SearchNRecoveryViewModel contract; composition fails
        /// if no export of that type is available. The value is kept only in DataContext, so
        /// bindings in the markup and children that inherit DataContext see it.
        /// </summary>
        [System.ComponentModel.Composition.Import]
        private SM.SearchNRecovery.ViewModels.SearchNRecoveryViewModel ViewModel
        {
            // NoInlining keeps each accessor a separate method in stack traces.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // The as cast yields null when DataContext is unset, is null, or holds an object
                // of another type, for example one inherited from a parent element, so callers
                // must handle null.
                return this.DataContext as SM.SearchNRecovery.ViewModels.SearchNRecoveryViewModel;
            }

            // Called by MEF during composition and open to code in this class.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                // Sets the local DataContext value. Children that do not set their own DataContext
                // inherit it, and existing bindings re-resolve against the new object.
                this.DataContext = value;
            }
        }

        /// <summary>
        /// Attached in Connect to the six column headers, ids 52 to 57, and keeps each column at
        /// least 100 units wide. Example: a drag that leaves a header 60 wide arrives with
        /// NewSize.Width 60, so Column.Width is set to 100; a resize to 101 passes through
        /// unchanged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void HandleNameColumnHeaderSizeChanged(object sender, System.Windows.SizeChangedEventArgs sizeChangedEventArgs)
        {
            // The test uses <=, so a width of exactly 100 also enters the branch and writes back
            // the same 100.
            if (sizeChangedEventArgs.NewSize.Width <= 100)
            {
                // Marking the routed SizeChanged event handled stops handlers further along its
                // route that do not ask for handled events. The cast of sender throws
                // InvalidCastException if this handler is ever attached to something that is not a
                // GridViewColumnHeader.
                sizeChangedEventArgs.Handled = true;
                ((System.Windows.Controls.GridViewColumnHeader)sender).Column.Width = 100;
            }
        }

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (this._contentLoaded) {
                return;
            }
            this._contentLoaded = true;
            System.Uri resourceLocator = new System.Uri(ProtectedStrings.StringStore.Get(32846), System.UriKind.Relative);
            
            #line 1 "..\..\..\..\..\..\..\..\ShieldMessaging\SearchNRecovery\SearchNRecoveryControl\Internals\Layout\SearchAndRecoverWizardControl.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocator);
            
            #line default
            #line hidden
        }
        
        /// <summary>
        /// WPF calls this from LoadComponent with the connection id and the created object for each
        /// named element or event hookup in the markup. It is implemented explicitly, so only an
        /// IComponentConnector reference can call it, and EditorBrowsable(Never) hides it from
        /// IntelliSense.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            // Ids increase in the same order as the field declarations above, apart from 52 to 57.
            // Each case returns, so only an id without a case reaches the statements after the
            // switch.
            switch (connectionId)
            {
            // Ids 1 to 14 fill RecoveryCompleteState through textBlock27. Each target is cast to
            // the field's type, so an element of another type with the same id throws
            // InvalidCastException.
            case 1:
            this.RecoveryCompleteState = ((System.Windows.Controls.Grid)(target));
            return;
            case 2:
            this.Header6 = ((System.Windows.Controls.Grid)(target));
            return;
            case 3:
            this.PreAnalysis5 = ((System.Windows.Controls.Grid)(target));
            return;
            case 4:
            this.PreAnalyzePanel5 = ((System.Windows.Controls.Grid)(target));
            return;
            case 5:
            this.ToolTitle6 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 6:
            this.Optimizebutton4 = ((System.Windows.Controls.Button)(target));
            return;
            case 7:
            this.textBlock16 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 8:
            this.TotalProgress5 = ((System.Windows.Controls.ProgressBar)(target));
            return;
            case 9:
            this.textBlock18_Copy5 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 10:
            this.InitialState6 = ((System.Windows.Controls.Grid)(target));
            return;
            case 11:
            this.textBlock17 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 12:
            this.textBlock25 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 13:
            this.textBlock26 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 14:
            this.textBlock27 = ((System.Windows.Controls.TextBlock)(target));
            return;
            // Ids 15 to 27 fill the group that starts with RecoveryCanceledState.
            case 15:
            this.RecoveryCanceledState = ((System.Windows.Controls.Grid)(target));
            return;
            case 16:
            this.Header3 = ((System.Windows.Controls.Grid)(target));
            return;
            case 17:
            this.PreAnalysis3 = ((System.Windows.Controls.Grid)(target));
            return;
            case 18:
            this.PreAnalyzePanel3 = ((System.Windows.Controls.Grid)(target));
            return;
            case 19:
            this.ToolTitle3 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 20:
            this.Optimizebutton2 = ((System.Windows.Controls.Button)(target));
            return;
            case 21:
            this.textBlock24 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 22:
            this.textBlock18_Copy3 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 23:
            this.InitialState3 = ((System.Windows.Controls.Grid)(target));
            return;
            case 24:
            this.textBlock1 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 25:
            this.textBlock2 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 26:
            this.textBlock14 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 27:
            this.textBlock15 = ((System.Windows.Controls.TextBlock)(target));
            return;
            // Ids 28 to 41 fill the group that starts with RecoveryInProgressState, ending with
            // the six text blocks textBlock18 to textBlock23.
            case 28:
            this.RecoveryInProgressState = ((System.Windows.Controls.Grid)(target));
            return;
            case 29:
            this.Header5 = ((System.Windows.Controls.Grid)(target));
            return;
            case 30:
            this.PreAnalysis4 = ((System.Windows.Controls.Grid)(target));
            return;
            case 31:
            this.PreAnalyzePanel4 = ((System.Windows.Controls.Grid)(target));
            return;
            case 32:
            this.Optimizebutton3 = ((System.Windows.Controls.Button)(target));
            return;
            case 33:
            this.TotalProgress4 = ((System.Windows.Controls.ProgressBar)(target));
            return;
            case 34:
            this.textBlock18_Copy4 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 35:
            this.InitialState4 = ((System.Windows.Controls.Grid)(target));
            return;
            case 36:
            this.textBlock18 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 37:
            this.textBlock19 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 38:
            this.textBlock20 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 39:
            this.textBlock21 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 40:
            this.textBlock22 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 41:
            this.textBlock23 = ((System.Windows.Controls.TextBlock)(target));
            return;
            // Ids 42 to 51 fill SearchCompleteState through FileRecoveryList.
            case 42:
            this.SearchCompleteState = ((System.Windows.Controls.Grid)(target));
            return;
            case 43:
            this.ScanCompleteHeader = ((System.Windows.Controls.Grid)(target));
            return;
            case 44:
            this.ResultsPanel1 = ((System.Windows.Controls.Grid)(target));
            return;
            case 45:
            this.ResultsText = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 46:
            this.ResultsItemsSelectedCount = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 47:
            this.Optimizebutton1_Copy = ((System.Windows.Controls.Button)(target));
            return;
            case 48:
            this.ListArea = ((System.Windows.Controls.Grid)(target));
            return;
            case 49:
            this.IssuesHeader = ((System.Windows.Controls.Grid)(target));
            return;
            case 50:
            this.TabName = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 51:
            this.FileRecoveryList = ((System.Windows.Controls.ListView)(target));
            return;
            // Ids 52 to 57 store no field. Each casts its target to GridViewColumnHeader and
            // subscribes HandleNameColumnHeaderSizeChanged, so all six headers share the 100-unit
            // minimum.
            case 52:
            ((System.Windows.Controls.GridViewColumnHeader)(target)).SizeChanged += 
            this.HandleNameColumnHeaderSizeChanged;
            return;
            // Second of the six headers; its handler behaves exactly like the one for id 52.
            case 53:
            ((System.Windows.Controls.GridViewColumnHeader)(target)).SizeChanged += 
            this.HandleNameColumnHeaderSizeChanged;
            return;
            case 54:
            ((System.Windows.Controls.GridViewColumnHeader)(target)).SizeChanged += 
            this.HandleNameColumnHeaderSizeChanged;
            return;
            case 55:
            ((System.Windows.Controls.GridViewColumnHeader)(target)).SizeChanged += 
            this.HandleNameColumnHeaderSizeChanged;
            return;
            case 56:
            ((System.Windows.Controls.GridViewColumnHeader)(target)).SizeChanged += 
            this.HandleNameColumnHeaderSizeChanged;
            return;
            // Last header subscription; id 58 goes back to storing fields.
            case 57:
            ((System.Windows.Controls.GridViewColumnHeader)(target)).SizeChanged += 
            this.HandleNameColumnHeaderSizeChanged;
            return;
            // Ids 58 to 70 fill the group that starts with SearchingCanceledState.
            case 58:
            this.SearchingCanceledState = ((System.Windows.Controls.Grid)(target));
            return;
            case 59:
            this.Header1 = ((System.Windows.Controls.Grid)(target));
            return;
            case 60:
            this.PreAnalysis1 = ((System.Windows.Controls.Grid)(target));
            return;
            case 61:
            this.PreAnalyzePanel1 = ((System.Windows.Controls.Grid)(target));
            return;
            case 62:
            this.ToolTitle1 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 63:
            this.textBlock9 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 64:
            this.TotalProgress2 = ((System.Windows.Controls.ProgressBar)(target));
            return;
            case 65:
            this.textBlock18_Copy1 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 66:
            this.InitialState1 = ((System.Windows.Controls.Grid)(target));
            return;
            case 67:
            this.textBlock3 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 68:
            this.textBlock4 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 69:
            this.textBlock5 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 70:
            this.textBlock6 = ((System.Windows.Controls.TextBlock)(target));
            return;
            // Ids 71 to 84 fill the group that starts with SearchingInProgressState.
            case 71:
            this.SearchingInProgressState = ((System.Windows.Controls.Grid)(target));
            return;
            case 72:
            this.Header2 = ((System.Windows.Controls.Grid)(target));
            return;
            case 73:
            this.PreAnalysis2 = ((System.Windows.Controls.Grid)(target));
            return;
            case 74:
            this.PreAnalyzePanel2 = ((System.Windows.Controls.Grid)(target));
            return;
            case 75:
            this.Optimizebutton1 = ((System.Windows.Controls.Button)(target));
            return;
            case 76:
            this.TotalProgress3 = ((System.Windows.Controls.ProgressBar)(target));
            return;
            case 77:
            this.textBlock18_Copy2 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 78:
            this.InitialState2 = ((System.Windows.Controls.Grid)(target));
            return;
            case 79:
            this.textBlock7 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 80:
            this.textBlock8 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 81:
            this.textBlock10 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 82:
            this.textBlock11 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 83:
            this.textBlock12 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 84:
            this.textBlock13 = ((System.Windows.Controls.TextBlock)(target));
            return;
            // Ids 85 to 96 fill InitialState through button3, including comboBox at 92 and
            // FooterArea at 94.
            case 85:
            this.InitialState = ((System.Windows.Controls.Grid)(target));
            return;
            case 86:
            this.Header4 = ((System.Windows.Controls.Grid)(target));
            return;
            case 87:
            this.PreAnalysis = ((System.Windows.Controls.Grid)(target));
            return;
            case 88:
            this.PreAnalyzePanel = ((System.Windows.Controls.Grid)(target));
            return;
            case 89:
            this.Optimizebutton = ((System.Windows.Controls.Button)(target));
            return;
            case 90:
            this.textBlock18_Copy = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 91:
            this.InitialState5 = ((System.Windows.Controls.Grid)(target));
            return;
            case 92:
            this.comboBox = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 93:
            this.button1 = ((System.Windows.Controls.Button)(target));
            return;
            case 94:
            this.FooterArea = ((System.Windows.Controls.Border)(target));
            return;
            case 95:
            this.button2 = ((System.Windows.Controls.Button)(target));
            return;
            case 96:
            this.button3 = ((System.Windows.Controls.Button)(target));
            return;
            // Ids 97 to 102 fill SearchOptionsIncompleteDialog and its borders, texts and button.
            case 97:
            this.SearchOptionsIncompleteDialog = ((System.Windows.Controls.Grid)(target));
            return;
            case 98:
            this.Transparentback = ((System.Windows.Controls.Border)(target));
            return;
            case 99:
            this.BorderContent = ((System.Windows.Controls.Border)(target));
            return;
            case 100:
            this.HeaderText = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 101:
            this.Message = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 102:
            this.OKbutton = ((System.Windows.Controls.Button)(target));
            return;
            // Ids 103 to 107 fill BadSaveLocationDialog and its members.
            case 103:
            this.BadSaveLocationDialog = ((System.Windows.Controls.Grid)(target));
            return;
            case 104:
            this.Transparentback1 = ((System.Windows.Controls.Border)(target));
            return;
            case 105:
            this.Content1 = ((System.Windows.Controls.Border)(target));
            return;
            case 106:
            this.HeaderText1 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 107:
            this.OKbutton1 = ((System.Windows.Controls.Button)(target));
            return;
            // Ids 108 to 113 fill NotEnoughSpaceDialog, its members and Browsebutton.
            case 108:
            this.NotEnoughSpaceDialog = ((System.Windows.Controls.Grid)(target));
            return;
            case 109:
            this.Transparentback2 = ((System.Windows.Controls.Border)(target));
            return;
            case 110:
            this.Content2 = ((System.Windows.Controls.Border)(target));
            return;
            case 111:
            this.HeaderText2 = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 112:
            this.OKbutton3 = ((System.Windows.Controls.Button)(target));
            return;
            case 113:
            this.Browsebutton = ((System.Windows.Controls.Button)(target));
            return;
            }
            // Reached only for an id with no case. It sets the load flag, which
            // InitializeComponent already set before LoadComponent began calling Connect, so the
            // observable state does not change.
            this._contentLoaded = true;
            return;
        }
    }
}
