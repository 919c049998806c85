/*
 * Carries a paper item's UID and the question type it changed to.
 */
using System;
using LazyTest.Db;

namespace LazyTest.Model
{
	public class PaperQstnTypeChangedEventArgs : EventArgs
	{
		public Guid UID { get; set; }
		public QstnTypes Type { get; set; }
		public PaperQstnTypeChangedEventArgs(Guid uid, QstnTypes type)
		{
			this.UID = uid;
			this.Type = type;
		}
	}
}
