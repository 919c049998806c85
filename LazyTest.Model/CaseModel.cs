/*
 * A case-analysis item of a paper, holding RTF text, a new Guid by default, and a label built from
 * its CaseOrder.
 */
using System;

namespace LazyTest.Model
{
	[Serializable]
	public class CaseModel : IPaperItem
	{
		public CaseModel() {
			UID = Guid.NewGuid();
		}

		public string RtfContent { get; set; }

		/// <summary>
		/// In paper
		/// </summary>
		public int OrderNo { get; set; }

		public int CaseOrder { get; set; }

		public string DisplayName
		{
			get
			{
				return string.Format("案例{0}", CaseOrder);
			}
		}

		public Guid UID { get; set; }
	}
}
