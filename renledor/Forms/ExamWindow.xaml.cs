/*
 * A window that hosts an exam board and passes its question list straight through to it. It closes
 * when the board's ExamFinished handler fires. Initialize gives the board this window as its
 * parent before the board's own Initialize runs.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using CustomWindow;
using renledor.Controls;
using Entity = renledorDB.Model;

namespace renledor.Forms
{
    /// <summary>
    /// ExamWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ExamWindow : StandardWindow
    {
        /// <summary>
        /// This property has no storage of its own: reads and writes go to examBoard.
        /// </summary>
        public IList<Entity.TestSubject> TestSubjects
        {
            get
            {
                return this.examBoard.TestSubjects;
            }
            set
            {
                this.examBoard.TestSubjects = value;
            }
        }
        public ExamWindow()
        {
            InitializeComponent();
        }

        public void Initialize()
        {
            this.examBoard.ParentWindow = this;
            this.examBoard.Initialize();
        }

        private void examBoard_ExamFinished(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
