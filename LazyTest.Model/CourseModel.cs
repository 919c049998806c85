using System;
using System.Collections.Generic;
using LazyTest.Db;

namespace LazyTest.Model
{
	[Serializable]
	public class CourseModel
	{
		public CourseModel(Course course, bool downLoaded) {
			Papers = new List<PaperModel>();
			this.UID = course.UID;
			this.VersionUID = course.VersionUID;
			this.Name = course.Name;
			this.Downloaded = downLoaded;

			// Downloaded courses load every paper in full. Otherwise each paper is loaded by
			// LoadFromPartial, which stops after its first question or case.
			foreach (var item in course.Paper) {
				if (downLoaded) {
					PaperModel p = PaperModel.LoadFrom(item);
					Papers.Add(p);
				}
				else {
					PaperModel p = PaperModel.LoadFromPartial(item);
					Papers.Add(p);
				}
			}
		}

		public List<PaperModel> Papers { get; set; }

		public bool Downloaded { get; set; }

		public string Name { get; set; }

		public Guid UID { get; set; }

		public Guid VersionUID { get; set; }

		public List<QstnModel> GetQstns() {
			List<QstnModel> result = new List<QstnModel>();
			foreach (PaperModel p in Papers) {
				foreach (QstnModel q in p.GetAllQstns()) {
					result.Add(q);
				}
			}

			return result;
		}
	}
}
