/*
 * Shows task lists from the GoogleTasks object in a window as collapsible groups of coloured task
 * lines, with a tray icon, a refresh timer and a compact mode. A DispatcherTimer, the tray menu
 * and the routed commands all lead to the same private Command* methods. UpdateTasks fetches the
 * lists, remembers which groups are open, and rebuilds the panel through CreateUITasklist and
 * CreateUITask. The window's size, position, open groups and display options live in
 * Properties.Settings. These settings are updated by dragging, closing and the settings dialog,
 * and are written out when the window closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Linq;
using System.Windows.Threading;
using Calleren.Tasks.Dialog;

namespace Calleren.Tasks
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Marker for "no saved position". It is compared with MainWindow_Left and
        /// MainWindow_MinimizedLeft to decide whether a stored coordinate is used, so it must match
        /// the default value those settings hold.
        /// </summary>
        private const int DefaultPosition = 1000000000;

        /// <summary>
        /// Routed commands owned by MainWindow, so markup can refer to them. Each one is paired
        /// with a CanExecute/Executed handler pair in InitializeCommandBinding.
        /// </summary>
        public static readonly ICommand Command_Shutdown = new RoutedCommand("Command_Shutdown", typeof(MainWindow));
        public static readonly ICommand Command_About = new RoutedCommand("Command_About", typeof(MainWindow));
        public static readonly ICommand Command_Help = new RoutedCommand("Command_Help", typeof(MainWindow));
        public static readonly ICommand Command_Logout = new RoutedCommand("Command_Logout", typeof(MainWindow));
        public static readonly ICommand Command_Setting = new RoutedCommand("Command_Setting", typeof(MainWindow));
        public static readonly ICommand Command_Refresh = new RoutedCommand("Command_Refresh", typeof(MainWindow));
        public static readonly ICommand Command_ToggleWindowState = new RoutedCommand("Command_ToggleWindowState", typeof(MainWindow));
        public static readonly ICommand Command_OpenGoogleTasks = new RoutedCommand("Command_OpenGoogleTasks", typeof(MainWindow));
        public static readonly ICommand Command_AddTaskList = new RoutedCommand("Command_AddTaskList", typeof(MainWindow));
        public static readonly ICommand Command_EditTaskList = new RoutedCommand("Command_EditTaskList", typeof(MainWindow));
        public static readonly ICommand Command_AddTask = new RoutedCommand("Command_AddTask", typeof(MainWindow));
        public static readonly ICommand Command_TaskDetail = new RoutedCommand("Command_TaskDetail", typeof(MainWindow));
        public static readonly ICommand Command_MoveUpTask = new RoutedCommand("Command_MoveUpTask", typeof(MainWindow));
        public static readonly ICommand Command_MoveDownTask = new RoutedCommand("Command_MoveDownTask", typeof(MainWindow));
        public static readonly ICommand Command_EditTask = new RoutedCommand("Command_EditTask", typeof(MainWindow));

        /// <summary>
        /// Windows Forms tray icon hosted by this WPF window. It is shown in the constructor and
        /// hidden in Window_Closed.
        /// </summary>
        System.Windows.Forms.NotifyIcon notifyIcon_;
        GoogleTasks tasksApi_;
        /// <summary>
        /// Drives periodic refreshes. UpdateTasks switches its Interval between tsNormalReflesh_
        /// and tsRetryReflesh_.
        /// </summary>
        DispatcherTimer timer_;
        DateTime dtLastReflesh_;
        TimeSpan tsReflesh_;
        TimeSpan tsNormalReflesh_;
        TimeSpan tsRetryReflesh_;
        /// <summary>
        /// Lists from the last fetch that returned data. A failed fetch leaves this unchanged.
        /// </summary>
        TaskList[] tasksData_;
        /// <summary>
        /// Ids of the expanded task list groups. It is never null: the constructor gives it at
        /// least an empty array, and CreateUITasklist calls Contains on it.
        /// </summary>
        string[] expandedTaskGroups_;
        /// <summary>
        /// Compact-mode flag set by CommandToggleWindowState, separate from WindowState. It decides
        /// whether a position goes to the MainWindow_Minimized* settings or the MainWindow_*
        /// settings.
        /// </summary>
        bool minimized_;

        ContextMenu contextMenuTaskList_;
        ContextMenu contextMenuTask_;

        /// <summary>
        /// Built by InitializeCommandBinding and attached to the window by InitializeCommand. They
        /// must exist before they are added.
        /// </summary>
        CommandBinding CommandBindingShutdown;
        CommandBinding CommandBindingAbout;
        CommandBinding CommandBindingHelp;
        CommandBinding CommandBindingLogout;
        CommandBinding CommandBindingSetting;
        CommandBinding CommandBindingRefresh;
        CommandBinding CommandBindingToggleWindowState;
        CommandBinding CommandBindingOpenGoogleTasks;
        CommandBinding CommandBindingAddTaskList;
        CommandBinding CommandBindingEditTaskList;
        CommandBinding CommandBindingAddTask;
        CommandBinding CommandBindingTaskDetail;
        CommandBinding CommandBindingMoveUpTask;
        CommandBinding CommandBindingMoveDownTask;
        CommandBinding CommandBindingEditTask;

        public MainWindow()
        {
            notifyIcon_ = new System.Windows.Forms.NotifyIcon();
            tasksApi_ = new GoogleTasks();
            timer_ = new DispatcherTimer(DispatcherPriority.Normal);
            // TimeSpan(0, 0, n) gives n seconds, so both settings are read as seconds.
            tsNormalReflesh_ = new TimeSpan(0, 0, Properties.Settings.Default.TaskList_RefleshSpan);
            tsRetryReflesh_ = new TimeSpan(0, 0, Properties.Settings.Default.TaskList_RefleshRetrySpan);

            dtLastReflesh_ = DateTime.MinValue;

            if (!string.IsNullOrEmpty(Properties.Settings.Default.TaskList_ExpandedTaskGroups))
            {
                // The setting is the comma-joined list that Window_Closing writes, so "a,b"
                // becomes { "a", "b" }.
                expandedTaskGroups_ = Properties.Settings.Default.TaskList_ExpandedTaskGroups.Split(',');
            }
            else
            {
                expandedTaskGroups_ = new string[0];
            }

            // Creates the bindings before the markup loads and before InitializeCommand adds them.
            // In the other order the fields would still be null.
            InitializeCommandBinding();
            InitializeComponent();
            InitializeCommand(this);

            contextMenuTaskList_ = TryFindResource("TaskListMenu") as ContextMenu;
            contextMenuTask_ = TryFindResource("TaskMenu") as ContextMenu;

            // Leaves the panel empty, so the first UpdateTasks finds no children. It then keeps
            // the ids read from settings instead of reading them back from the panel.
            panelTaskList.Children.Clear();

            // Without a saved position, WPF's own placement is kept; Window_Loaded later records
            // it.
            if (Properties.Settings.Default.MainWindow_Left != DefaultPosition)
            {
                this.Left = Properties.Settings.Default.MainWindow_Left;
                this.Top = Properties.Settings.Default.MainWindow_Top;
            }
            // Size always comes from the normal-mode settings, so the window starts expanded with
            // minimized_ false.
            this.Width = Properties.Settings.Default.MainWindow_Width;
            this.Height = Properties.Settings.Default.MainWindow_Height;
            this.FontSize = Properties.Settings.Default.TaskList_FontSize;

            MainPanel.Background = new SolidColorBrush(Color.FromArgb(255, 51, 51, 51));

            this.Initialized += new EventHandler(Window_Initialized);
            this.Loaded += new RoutedEventHandler(Window_Loaded);
            this.Closing += new CancelEventHandler(Window_Closing);
            this.Closed += new EventHandler(Window_Closed);
            this.MouseLeftButtonDown += new MouseButtonEventHandler(Window_MouseLeftButtonDown);
            this.LocationChanged += new EventHandler(Window_LocationChanged);

            notifyIcon_.Icon = Properties.Resources.ApplicationIcon;
            notifyIcon_.Text = Properties.Resources.ApplicationName;
            notifyIcon_.ContextMenuStrip = InitializeNotifyIconMenu();
            notifyIcon_.Visible = true;

            notifyIcon_.BalloonTipText = Properties.Resources.ApplicationName;
            // The argument is the timeout in milliseconds.
            notifyIcon_.ShowBalloonTip(1000);

            // The constructor fetches nothing, so the first fetch comes from this one-second first
            // tick. UpdateTasks then replaces the interval with the configured span.
            timer_.Interval = new TimeSpan(0, 0, 1);
            tsReflesh_ = new TimeSpan(0, 0, 1);
            timer_.Tick += new EventHandler(timer_Tick);

            timer_.Start();

            this.Focus();
        }

        /// <summary>
        /// Rebuilds the task panel from a fresh fetch. When operateTimer is true, the timer is
        /// stopped for the duration and restarted afterwards. It restarts with the normal span
        /// after a successful fetch, or the retry span after a null result. For example, with spans
        /// of 300 and 30, a failed fetch brings the next tick after 30 seconds and a good one after
        /// 300. When false, the timer is left as it is.
        /// </summary>
        private void UpdateTasks(bool operateTimer = true)
        {
            if (operateTimer)
            {
                timer_.Stop();
                timer_.Interval = tsNormalReflesh_;
            }

            this.Cursor = Cursors.Wait;

            try
            {
                // Reads which groups are open before the expanders are discarded, so the rebuild
                // keeps them open. On an empty panel the previous ids stay.
                if (panelTaskList.Children.Count > 0)
                {
                    string[] expandedTaskGroups = GetExpandedTaskGroups();
                    if (expandedTaskGroups != null)
                    {
                        expandedTaskGroups_ = expandedTaskGroups;
                    }

                    panelTaskList.Children.Clear();
                }

                // A null result leaves the panel empty and tasksData_ unchanged. The return still
                // runs the finally block, so the cursor is reset and the timer restarts.
                TaskList[] tasksData = tasksApi_.GetTasks();
                if (tasksData == null)
                {
                    if (operateTimer)
                    {
                        timer_.Interval = tsRetryReflesh_;
                    }

                    return;
                }

                tasksData_ = tasksData;

                foreach (TaskList tl in tasksData_)
                {
                    // Groups are added in the order GetTasks returns them.
                    Expander tlUI = CreateUITasklist(tl, expandedTaskGroups_);
                    panelTaskList.Children.Add(tlUI);
                }
            }
            finally
            {
                // Runs on success, on a null result and on an exception alike, so the wait cursor
                // is never left behind.
                this.Cursor = null;

                if (operateTimer)
                {
                    timer_.Start();
                }
            }
        }

        /// <summary>
        /// Collects the Tag id of every expander in the panel that is expanded and has a string
        /// Tag. The result is never null; if all groups are collapsed it is an empty array.
        /// </summary>
        private string[] GetExpandedTaskGroups()
        {
            List<string> expandedList = new List<string>();

            foreach (object obj in panelTaskList.Children)
            {
                Expander expander = obj as Expander;
                if (expander != null)
                {
                    string taskGroupId = expander.Tag as string;
                    if ( (taskGroupId != null) && expander.IsExpanded)
                    {
                        expandedList.Add(taskGroupId);
                    }
                }
            }

            return expandedList.ToArray();
        }

        /// <summary>
        /// Builds one expander for a task list. The list id goes in Tag so GetExpandedTaskGroups
        /// can find it again, and the list opens expanded when its id is in expandedTaskGroups.
        /// Tasks are filtered by the display settings. A list with no tasks left shows a fixed text
        /// instead.
        /// </summary>
        private Expander CreateUITasklist(TaskList list, string[] expandedTaskGroups)
        {
            Expander expander = new Expander();

            expander.FontWeight = FontWeights.Normal;
            expander.Foreground = Brushes.WhiteSmoke;
            expander.Background = Brushes.Transparent;

            expander.Header = list.Name;
            expander.Tag = list.Id;
            if (expandedTaskGroups.Contains(list.Id))
            {
                expander.IsExpanded = true;
            }
            else
            {
                expander.IsExpanded = false;
            }
                
            if (list.Tasks != null)
            {
                StackPanel stackTasks = new StackPanel();

                foreach (Task task in list.Tasks)
                {
                    // The status check is an exact, case-sensitive match on "completed".
                    if (!Properties.Settings.Default.TaskList_ShowCompleated && (task.Status == "completed"))
                    {
                        continue;
                    }

                    // With ShowDays 0 or less, due dates do not filter anything. Tasks with no due
                    // date are never filtered by this check.
                    if (Properties.Settings.Default.TaskList_ShowDays > 0)
                    {
                        if (task.Due != null)
                        {
                            // The cutoff is midnight N days ahead. With ShowDays 3, a task due in
                            // 3 days at 00:00 is kept, but one due later that day or after is
                            // skipped.
                            DateTime todayPlus = DateTime.Today.AddDays(Properties.Settings.Default.TaskList_ShowDays);

                            if (task.Due.Value > todayPlus)
                            {
                                continue;
                            }
                        }
                    }

                    UIElement elm = CreateUITask(task);
                    stackTasks.Children.Add(elm);
                }

                // Leaves Content null when every task was filtered out, so the placeholder below
                // covers that case as well as a null Tasks.
                if (stackTasks.Children.Count > 0)
                {
                    expander.Content = stackTasks;
                }
            }

            if (expander.Content == null)
            {
                expander.Content = "no tasks in this list.";
            }

            return expander;
        }

        /// <summary>
        /// Builds one task line: the title, a due-date suffix, a colour from the due date and
        /// status, and a strikethrough when completed.
        /// </summary>
        private UIElement CreateUITask(Task task)
        {
            TextBlock textBlock = new TextBlock();

            textBlock.Margin = new Thickness(10, 0, 0, 0);
            textBlock.FontWeight = FontWeights.Normal;
            textBlock.Background = Brushes.Transparent;

            string text = task.Title;
            Brush foreground = Brushes.WhiteSmoke;

            if (task.Due != null)
            {
                DateTime todayDate = DateTime.Today;

                // The year is dropped for dates in the current year. In these custom formats "/"
                // is the current culture's date separator.
                if (task.Due.Value.Year == todayDate.Year)
                {
                    text += "(" + task.Due.Value.ToString("MM/dd") + ")";
                }
                else
                {
                    text += "(" + task.Due.Value.ToString("yyyy/MM/dd") + ")";
                }

                // The colour checks run in order, and the first match wins. Due before today gives
                // RosyBrown, or LightGray if completed. One month ahead or more gives DarkGray,
                // and 7 days ahead or more gives LightGray. Otherwise only completed tasks turn
                // LightGray. A task due in 10 days misses the month test and gets LightGray from
                // the 7-day test.
                if (task.Due.Value < todayDate)
                {
                    foreground = Brushes.RosyBrown;

                    if (task.Status == "completed")
                    {
                        foreground = Brushes.LightGray;
                    }
                }
                else if (task.Due.Value >= todayDate.AddMonths(1))
                {
                    foreground = Brushes.DarkGray;
                }
                else if (task.Due.Value >= todayDate.AddDays(7))
                {
                    foreground = Brushes.LightGray;
                }
                else if (task.Status == "completed")
                {
                    foreground = Brushes.LightGray;
                }
            }
            else if (task.Status == "completed")
            {
                // Without a due date, only completed tasks are greyed; the rest keep WhiteSmoke.
                foreground = Brushes.DarkGray;
            }

            textBlock.Text = text;
            textBlock.Foreground = foreground;
            // Every completed task is struck through, whatever colour was picked above.
            textBlock.TextDecorations = (task.Status == "completed") ? TextDecorations.Strikethrough : null;

            return textBlock;
        }

        /// <summary>
        /// Builds the tray menu. Its items call the same private Command* methods that the routed
        /// commands use.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip InitializeNotifyIconMenu()
        {
            //通知アイコンのコンテキストメニュー
            System.Windows.Forms.ContextMenuStrip contextMenu = new System.Windows.Forms.ContextMenuStrip();
            contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                    new System.Windows.Forms.ToolStripMenuItem(Properties.Resources.MenuString_ToggleWindowState, null, new EventHandler(CommandToggleWindowState)),
                    new System.Windows.Forms.ToolStripMenuItem(Properties.Resources.MenuString_OpenGoogleTasks, null, new EventHandler(CommandOpenGoogleTasks)),
                    new System.Windows.Forms.ToolStripMenuItem(Properties.Resources.MenuString_Refresh, null, new EventHandler(CommandRefresh)),
                    new System.Windows.Forms.ToolStripSeparator(),
                    new System.Windows.Forms.ToolStripMenuItem(Properties.Resources.MenuString_Setting, null, new EventHandler(CommandSetting)),
                    new System.Windows.Forms.ToolStripMenuItem(Properties.Resources.MenuString_Logout, null, new EventHandler(CommandLogout)),
                    new System.Windows.Forms.ToolStripMenuItem(Properties.Resources.MenuString_About, null, new EventHandler(CommandAbout)),
                    new System.Windows.Forms.ToolStripSeparator(),
                    new System.Windows.Forms.ToolStripMenuItem(Properties.Resources.MenuString_Shutdown, null, new EventHandler(CommandShutdown))
                });
            return contextMenu;
        }

        private void Window_Initialized(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// When no position was saved, stores where WPF placed the window. This gives
        /// CommandToggleWindowState and the settings dialog real coordinates to use.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (Properties.Settings.Default.MainWindow_Left == DefaultPosition)
            {
                Properties.Settings.Default.MainWindow_Left = (int)this.Left;
                Properties.Settings.Default.MainWindow_Top = (int)this.Top;
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Stops further refreshes while the window closes.
            timer_.Stop();

            // Position is saved only in the Normal state. The minimized_ flag picks the slot, so
            // the compact and expanded positions are kept separately.
            if (this.WindowState == WindowState.Normal)
            {
                if (minimized_)
                {
                    Properties.Settings.Default.MainWindow_MinimizedLeft = (int)this.Left;
                    Properties.Settings.Default.MainWindow_MinimizedTop = (int)this.Top;
                }
                else
                {
                    Properties.Settings.Default.MainWindow_Left = (int)this.Left;
                    Properties.Settings.Default.MainWindow_Top = (int)this.Top;
                }
            }

            // While the panel is empty after a failed fetch, the ids that UpdateTasks last read are
            // saved. When every group is collapsed, an empty string is saved.
            string[] expandedTaskGroups = (panelTaskList.Children.Count > 0) ? GetExpandedTaskGroups() : expandedTaskGroups_;
            // Joining with "," gives the format the constructor splits.
            if (expandedTaskGroups != null)
            {
                 Properties.Settings.Default.TaskList_ExpandedTaskGroups = string.Join(",", expandedTaskGroups);
            }
        }

        /// <summary>
        /// Hides the tray icon with the window, then writes every setting changed during the
        /// session through ApplicationSettingsBase.Save.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            notifyIcon_.Visible = false;

            Properties.Settings.Default.Save();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove returns only after the mouse button is released, so the Left and Top read
            // below are the final position.
            DragMove();

            // Uses the same slot choice as Window_Closing, so a drag is remembered even if the
            // process later ends without closing normally.
            if (this.WindowState == WindowState.Normal)
            {
                if (minimized_)
                {
                    Properties.Settings.Default.MainWindow_MinimizedLeft = (int)this.Left;
                    Properties.Settings.Default.MainWindow_MinimizedTop = (int)this.Top;
                }
                else
                {
                    Properties.Settings.Default.MainWindow_Left = (int)this.Left;
                    Properties.Settings.Default.MainWindow_Top = (int)this.Top;
                }
            }
        }

        private void Window_LocationChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Each tick refreshes through the same path as the Refresh command. That path also sets
        /// the next interval.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            CommandRefresh(sender, e);
        }

        private void buttonSizeChange_Click(object sender, RoutedEventArgs e)
        {
            CommandToggleWindowState(sender, e);
        }

        private void CommandShutdown(object sender, EventArgs e)
        {
            this.Close();
        }

        private void CommandAbout(object sender, EventArgs e)
        {
            ApplicationAboutDialog dlg = new ApplicationAboutDialog();
            dlg.ShowDialog();
        }

        private void CommandHelp(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Shows the settings dialog filled from the current settings. On OK it stores only the
        /// values that changed. A changed size or position is applied to the window only when it
        /// belongs to the current mode. Changes to the date range or to completed-task display
        /// rebuild the task panel.
        /// </summary>
        private void CommandSetting(object sender, EventArgs e)
        {
            ApplicationSettingDialog dlg = new ApplicationSettingDialog();

            dlg.MainWindowWidth = Properties.Settings.Default.MainWindow_Width;
            dlg.MainWindowHeight = Properties.Settings.Default.MainWindow_Height;
            dlg.MainWindowLeft = Properties.Settings.Default.MainWindow_Left;
            dlg.MainWindowTop = Properties.Settings.Default.MainWindow_Top;

            // With no compact position saved, the dialog shows the normal position instead. If OK
            // is pressed with that untouched, it differs from the marker, so the normal position
            // is stored as the compact one. For example, Left 100 becomes MinimizedLeft 100.
            if (Properties.Settings.Default.MainWindow_MinimizedLeft == DefaultPosition)
            {
                dlg.MainWindowMinimizedLeft = Properties.Settings.Default.MainWindow_Left;
                dlg.MainWindowMinimizedTop = Properties.Settings.Default.MainWindow_Top;
            }
            else
            {
                dlg.MainWindowMinimizedLeft = Properties.Settings.Default.MainWindow_MinimizedLeft;
                dlg.MainWindowMinimizedTop = Properties.Settings.Default.MainWindow_MinimizedTop;
            }

            dlg.TaskFontSize = Properties.Settings.Default.TaskList_FontSize;
            dlg.TaskShowDays = Properties.Settings.Default.TaskList_ShowDays;
            dlg.ShowCompltedTask = Properties.Settings.Default.TaskList_ShowCompleated;

            bool? result = dlg.ShowDialog();

            // Cancel, closing the dialog, or a null result leaves every setting unchanged.
            if ((result == null) || !(bool)result)
            {
                return;
            }

            bool needReFresh = false;

            if ((dlg.MainWindowWidth != Properties.Settings.Default.MainWindow_Width) ||
                    (dlg.MainWindowHeight != Properties.Settings.Default.MainWindow_Height))
            {
                Properties.Settings.Default.MainWindow_Width = dlg.MainWindowWidth;
                Properties.Settings.Default.MainWindow_Height = dlg.MainWindowHeight;

                // In compact mode the new size is only stored; CommandToggleWindowState applies it
                // when the window expands.
                if (!minimized_)
                {                
                    this.Width = Properties.Settings.Default.MainWindow_Width;
                    this.Height = Properties.Settings.Default.MainWindow_Height;
                }
            }

            if ((dlg.MainWindowLeft != Properties.Settings.Default.MainWindow_Left) ||
                    (dlg.MainWindowTop != Properties.Settings.Default.MainWindow_Top))
            {
                Properties.Settings.Default.MainWindow_Left = dlg.MainWindowLeft;
                Properties.Settings.Default.MainWindow_Top = dlg.MainWindowTop;

                if (!minimized_)
                {
                    this.Left = Properties.Settings.Default.MainWindow_Left;
                    this.Top = Properties.Settings.Default.MainWindow_Top;
                }
            }

            if ((dlg.MainWindowMinimizedLeft != Properties.Settings.Default.MainWindow_MinimizedLeft) ||
                    (dlg.MainWindowMinimizedTop != Properties.Settings.Default.MainWindow_MinimizedTop))
            {
                Properties.Settings.Default.MainWindow_MinimizedLeft = dlg.MainWindowMinimizedLeft;
                Properties.Settings.Default.MainWindow_MinimizedTop = dlg.MainWindowMinimizedTop;

                // The compact position is applied at once only while compact; otherwise it is used
                // on the next toggle.
                if (minimized_)
                {
                    this.Left = Properties.Settings.Default.MainWindow_MinimizedLeft;
                    this.Top = Properties.Settings.Default.MainWindow_MinimizedTop;
                }
            }

            // FontSize set on the window is inherited by the expanders and text blocks, so no
            // rebuild is needed.
            if (dlg.TaskFontSize != Properties.Settings.Default.TaskList_FontSize)
            {
                Properties.Settings.Default.TaskList_FontSize = dlg.TaskFontSize;
                this.FontSize = Properties.Settings.Default.TaskList_FontSize;
            }

            if (dlg.TaskFontSize != Properties.Settings.Default.TaskList_FontSize)
            {
                Properties.Settings.Default.TaskList_FontSize = dlg.TaskFontSize;
                this.FontSize = Properties.Settings.Default.TaskList_FontSize;
            }

            // The filters are applied only when the panel is built, so these changes set
            // needReFresh.
            if (dlg.TaskShowDays != Properties.Settings.Default.TaskList_ShowDays)
            {
                Properties.Settings.Default.TaskList_ShowDays = dlg.TaskShowDays;
                needReFresh = true;
            }

            if (dlg.ShowCompltedTask != Properties.Settings.Default.TaskList_ShowCompleated)
            {
                Properties.Settings.Default.TaskList_ShowCompleated = dlg.ShowCompltedTask;
                needReFresh = true;
            }

            if (needReFresh)
            {
                UpdateTasks(true);
            }

            return;
        }

        private void CommandRefresh(object sender, EventArgs e)
        {
            UpdateTasks(true);
        }

        /// <summary>
        /// Rebuilds the panel right away from whatever GetTasks returns after Logout.
        /// </summary>
        private void CommandLogout(object sender, EventArgs e)
        {
            tasksApi_.Logout();
            UpdateTasks(true);
        }

        /// <summary>
        /// Switches between the compact 62 by 17 window and the saved normal bounds. It first
        /// leaves any maximized or minimized WindowState. Expanding moves the window first, then
        /// sets width and height. Shrinking sets height and width first, then moves.
        /// </summary>
        private void CommandToggleWindowState(object sender, EventArgs e)
        {
            if (WindowState != WindowState.Normal)
            {
                this.WindowState = WindowState.Normal;
            }

            double leftWindowPosition;
            double topWindowPosition;
            double windowWidth;
            double windowHeight;
            bool heightFirst;
            bool leftTopFirst;

            // The normal bounds come from settings. Window_Loaded, dragging and closing keep them
            // up to date, so the current expanded position is not read here.
            if (minimized_)
            {
                leftWindowPosition = Properties.Settings.Default.MainWindow_Left;
                topWindowPosition = Properties.Settings.Default.MainWindow_Top;
                windowWidth = Properties.Settings.Default.MainWindow_Width;
                windowHeight = Properties.Settings.Default.MainWindow_Height;
                minimized_ = false;
                leftTopFirst = true;
                heightFirst = false;
            }
            else
            {
                // Without a saved compact position, the compact window stays at the current
                // top-left corner.
                if (Properties.Settings.Default.MainWindow_MinimizedLeft != DefaultPosition)
                {
                    leftWindowPosition = Properties.Settings.Default.MainWindow_MinimizedLeft;
                    topWindowPosition = Properties.Settings.Default.MainWindow_MinimizedTop;
                }
                else
                {
                    leftWindowPosition = Left;
                    topWindowPosition = Top;
                }

                windowWidth = 62;
                windowHeight = 17;
                minimized_ = true;
                leftTopFirst = false;
                heightFirst = true;
            }

            if (leftTopFirst)
            {
                this.Left = leftWindowPosition;
                this.Top = topWindowPosition;
            }

            if (heightFirst)
            {
                this.Height = windowHeight;
            }

            this.Width = windowWidth;

            if (!heightFirst)
            {
                this.Height = windowHeight;
            }

            if (!leftTopFirst)
            {
                this.Left = leftWindowPosition;
                this.Top = topWindowPosition;
            }
        }

        private void CommandOpenGoogleTasks(object sender, EventArgs e)
        {
            // Passes the URL string from the resources to Process.Start.
            Process.Start(Properties.Resources.GoogleTasks_Url);
        }

        /// <summary>
        /// Pairs each routed command with its Executed and CanExecute handlers.
        /// </summary>
        private void InitializeCommandBinding()
        {
            CommandBindingShutdown = new CommandBinding(Command_Shutdown, Command_Shutdown_Executed, Command_Shutdown_CanExecute);
            CommandBindingAbout = new CommandBinding(Command_About, Command_About_Executed, Command_About_CanExecute);
            CommandBindingHelp = new CommandBinding(Command_Help, Command_Help_Executed, Command_Help_CanExecute);
            CommandBindingLogout = new CommandBinding(Command_Logout, Command_Logout_Executed, Command_Logout_CanExecute);
            CommandBindingSetting = new CommandBinding(Command_Setting, Command_Setting_Executed, Command_Setting_CanExecute);
            CommandBindingRefresh = new CommandBinding(Command_Refresh, Command_Refresh_Executed, Command_Refresh_CanExecute);
            CommandBindingToggleWindowState = new CommandBinding(Command_ToggleWindowState, Command_ToggleWindowState_Executed, Command_ToggleWindowState_CanExecute);
            CommandBindingOpenGoogleTasks = new CommandBinding(Command_OpenGoogleTasks, Command_OpenGoogleTasks_Executed, Command_OpenGoogleTasks_CanExecute);
            CommandBindingAddTaskList = new CommandBinding(Command_AddTaskList, Command_AddTaskList_Executed, Command_AddTaskList_CanExecute);
            CommandBindingEditTaskList = new CommandBinding(Command_EditTaskList, Command_EditTaskList_Executed, Command_EditTaskList_CanExecute);
            CommandBindingAddTask = new CommandBinding(Command_AddTask, Command_AddTask_Executed, Command_AddTask_CanExecute);
            CommandBindingTaskDetail = new CommandBinding(Command_TaskDetail, Command_TaskDetail_Executed, Command_TaskDetail_CanExecute);
            CommandBindingMoveUpTask = new CommandBinding(Command_MoveUpTask, Command_MoveUpTask_Executed, Command_MoveUpTask_CanExecute);
            CommandBindingMoveDownTask = new CommandBinding(Command_MoveDownTask, Command_MoveDownTask_Executed, Command_MoveDownTask_CanExecute);
            CommandBindingEditTask = new CommandBinding(Command_EditTask, Command_EditTask_Executed, Command_EditTask_CanExecute);
        }
        /// <summary>
        /// Adds the bindings to the given element's CommandBindings. Routed commands raised from it
        /// or its children then reach these handlers.
        /// </summary>
        private void InitializeCommand(UIElement element)
        {
            element.CommandBindings.Add(CommandBindingShutdown);
            element.CommandBindings.Add(CommandBindingAbout);
            element.CommandBindings.Add(CommandBindingHelp);
            element.CommandBindings.Add(CommandBindingLogout);
            element.CommandBindings.Add(CommandBindingSetting);
            element.CommandBindings.Add(CommandBindingRefresh);
            element.CommandBindings.Add(CommandBindingToggleWindowState);
            element.CommandBindings.Add(CommandBindingOpenGoogleTasks);
            element.CommandBindings.Add(CommandBindingAddTaskList);
            element.CommandBindings.Add(CommandBindingEditTaskList);
            element.CommandBindings.Add(CommandBindingAddTask);
            element.CommandBindings.Add(CommandBindingTaskDetail);
            element.CommandBindings.Add(CommandBindingEditTask);
        }

        /// <summary>
        /// Reports true, so the Shutdown command is always available.
        /// </summary>
        private void Command_Shutdown_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }
        private void Command_Shutdown_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.CommandShutdown(sender, e);
        }

        private void Command_About_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }
        private void Command_About_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.CommandAbout(sender, e);
        }

        private void Command_Help_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }
        private void Command_Help_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.CommandHelp(sender, e);
        }

        private void Command_Logout_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }
        private void Command_Logout_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.CommandLogout(sender, e);
        }

        private void Command_Setting_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }
        private void Command_Setting_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.CommandSetting(sender, e);
        }

        private void Command_Refresh_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }
        private void Command_Refresh_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.CommandRefresh(sender, e);
        }

        private void Command_ToggleWindowState_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }
        private void Command_ToggleWindowState_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.CommandToggleWindowState(sender, e);
        }

        private void Command_OpenGoogleTasks_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }
        private void Command_OpenGoogleTasks_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.CommandOpenGoogleTasks(sender, e);
        }


        /// <summary>
        /// Reports false, so WPF command sources bound to this command are disabled and Executed is
        /// not called through them. The same holds for the other handlers below that set CanExecute
        /// to false.
        /// </summary>
        private void Command_AddTaskList_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;
        }
        private void Command_AddTaskList_Executed(object sender, ExecutedRoutedEventArgs e)
        {
        }

        private void Command_EditTaskList_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;
        }
        private void Command_EditTaskList_Executed(object sender, ExecutedRoutedEventArgs e)
        {
        }

        private void Command_AddTask_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;
        }
        private void Command_AddTask_Executed(object sender, ExecutedRoutedEventArgs e)
        {
        }

        private void Command_TaskDetail_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;
        }
        private void Command_TaskDetail_Executed(object sender, ExecutedRoutedEventArgs e)
        {
        }
        
        private void Command_MoveUpTask_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;
        }
        private void Command_MoveUpTask_Executed(object sender, ExecutedRoutedEventArgs e)
        {
        }
        
        private void Command_MoveDownTask_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;
        }
        private void Command_MoveDownTask_Executed(object sender, ExecutedRoutedEventArgs e)
        {
        }

        private void Command_EditTask_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;
        }
        private void Command_EditTask_Executed(object sender, ExecutedRoutedEventArgs e)
        {
        }
    }
}
