/*
 * Copies a course link's UID, name and required course UID into a data-contract model;
 * construction fails when the link has no course.
 */
using System;
using LazyTest.Db;
using System.Runtime.Serialization;

namespace LazyTest.Model
{
	[Serializable]
	[DataContract()]
	public class LTCourseModel
	{
		public LTCourseModel(LazyTestCourse lTCourse) {
			if (lTCourse.CourseUID == null) throw new InvalidOperationException(Strings.LTCourseHasNoCourse);

			UID = lTCourse.UID;
			Name = lTCourse.Name;
			CourseUID = lTCourse.CourseUID.Value;
		}

		[DataMember]
		public Guid UID { get; set; }

		[DataMember]
		public Guid CourseUID { get; set; }

		[DataMember]
		public string Name { get; set; }
	}
}
