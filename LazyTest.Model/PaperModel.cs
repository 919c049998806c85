/*
 * Holds a test paper as one flat, ordered list in which each part item is followed by its
 * questions and case items, and converts it to and from the database Paper, PaperPart and Qstn
 * rows. Each add, insert and delete goes through _rebuild, which renumbers the items, and then
 * raises ItemAdded or ItemDeleted. Lookups such as GetQstnCase, GetCaseEnd and GetAllPrtQstns walk
 * the list starting from an item's OrderNo, so they depend on OrderNo matching the list position
 * set by the last _rebuild. Questions and cases can only be inserted where some part comes before
 * them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LazyTest.Db;

namespace LazyTest.Model
{
	/// <summary>
	/// Carries the part, question or case just put into the list; it is raised after renumbering,
	/// so the item's OrderNo is already current.
	/// </summary>
	public class PaperItemAddedEventArgs : EventArgs
	{
		public IPaperItem Item { get; set; }

		public PaperItemAddedEventArgs(IPaperItem item) {
			Item = item;
		}
	}

	/// <summary>
	/// Carries the item just removed; its OrderNo still holds its old position, since _rebuild only
	/// renumbers the items left in the list.
	/// </summary>
	public class PaperItemDeletedEventArgs : EventArgs
	{
		public IPaperItem Item { get; set; }
		public PaperItemDeletedEventArgs(IPaperItem item) {
			Item = item;
		}
	}

	[Serializable]
	public class PaperModel
	{
		/// <summary>
		/// Used by the loaders, which overwrite the fresh UID with the stored one.
		/// </summary>
		public PaperModel() {
			UID = Guid.NewGuid();
			ListItems = new List<IPaperItem>();
		}

		/// <summary>
		/// Builds a full model from a stored paper: parts in OrderNo order, each followed by its
		/// rows in OrderNo order. Every item is appended at Count, so _findPartBefore in the insert
		/// methods finds the part just added and their checks pass.
		/// </summary>
		public static PaperModel LoadFrom(Paper paper) {
			PaperModel model = new PaperModel();
			model.UID = paper.UID;
			model.CourseUID = paper.CourseUID;
			model.Creator = paper.Creator;
			model.OrderNo = paper.OrderNo ?? 0;
			model.Profile = paper.Profile;
			model.Title = paper.Title;
			model.Type = paper.Type;

			// A paper with no parts yields an empty list, which GetValidationError reports as an
			// empty paper.
			if (paper.PaperPart != null) {
				foreach (var item in paper.PaperPart.OrderBy(p => p.OrderNo)) {

					// Set QstnType
					LazyTest.Db.QstnTypes qstnType = LazyTest.Db.QstnTypes.SingleChoice;
					// The part's type is its stored QstnType; a part without one defaults to
					// SingleChoice.
					if (item.QstnType != null) {
						qstnType = (LazyTest.Db.QstnTypes)item.QstnType;
					}

					// Add Paper Part
					PaperPartModel modelPart = new PaperPartModel();
					modelPart.UID = item.UID;
					modelPart.Type = qstnType;
					// A stored type name wins; a null or empty one falls back to what
					// __QstnTypes.ToStr gives for the part's type.
					if (String.IsNullOrEmpty(item.QstnTypeName)) {
						modelPart.QstnTypeName = Db.__QstnTypes.ToStr(qstnType);
					}
					else {
						modelPart.QstnTypeName = item.QstnTypeName;
					}
					// A null stored score leaves whatever PaperPartModel holds by default.
					if (item.ScoreCorrect != null) modelPart.ScoreCorrect = (int)item.ScoreCorrect.Value;
					if (item.ScoreError != null) modelPart.ScoreWrong = (int)item.ScoreError.Value;
					// Missing counts default to one blank and four choices; the question rows
					// below use the same defaults.
					modelPart.NumOfBlanks = item.NumOfBlank ?? 1;
					modelPart.NumOfChoices = item.NumOfChoice ?? 4;
					modelPart.Title = item.Title;
					model.AddPaperPart(modelPart);

					// Add Qstn
					foreach (var itemQstn in item.Qstn.OrderBy(p => p.OrderNo)) {
						// Rows of the case-analysis type become CaseModel items holding only UID
						// and RTF text; every other row becomes a QstnModel.
						if (itemQstn.Type == (byte)LazyTest.Db.QstnTypes.CaseAnalysis) {
							CaseModel caseM = new CaseModel();
							caseM.UID = itemQstn.UID;
							caseM.RtfContent = itemQstn.RtfContent;
							model.InsertCaseAt(model.ListItems.Count, caseM);
							continue;
						}
						LazyTest.Model.QstnModel qstnModel = new LazyTest.Model.QstnModel();
						qstnModel.Answer = itemQstn.Answer;
						qstnModel.NumOfBlanks = itemQstn.NumOfBlanks ?? 1;
						qstnModel.NumOfChoices = itemQstn.NumOfChoice ?? 4;
						qstnModel.RtfAnalysis = itemQstn.RtfAnalysis;
						qstnModel.RtfContent = itemQstn.RtfContent;
						// Type.Value throws InvalidOperationException when a non-case row has a
						// null Type.
						qstnModel.Type = (QstnTypes)itemQstn.Type.Value;
						// Questions take their scores from the enclosing part, not from the stored
						// row.
						qstnModel.ScoreCorrect = modelPart.ScoreCorrect;
						qstnModel.ScoreWrong = modelPart.ScoreWrong;
						qstnModel.UID = itemQstn.UID;
						model.InsertQstnAt(model.ListItems.Count, qstnModel);
					}
				}
			}

			return model;
		}

		/// <summary>
		/// Builds a preview model with the same mapping as LoadFrom, but it keeps only the first
		/// question or case.
		/// </summary>
		public static PaperModel LoadFromPartial(Paper paper) {
			PaperModel model = new PaperModel();
			model.UID = paper.UID;
			model.CourseUID = paper.CourseUID;
			model.Creator = paper.Creator;
			model.OrderNo = paper.OrderNo ?? 0;
			model.Profile = paper.Profile;
			model.Title = paper.Title;
			model.Type = paper.Type;

			int index = 0;
			if (paper.PaperPart != null) {
				foreach (var item in paper.PaperPart.OrderBy(p => p.OrderNo)) {

					// Set QstnType
					LazyTest.Db.QstnTypes qstnType = LazyTest.Db.QstnTypes.SingleChoice;
					if (item.QstnType != null) {
						qstnType = (LazyTest.Db.QstnTypes)item.QstnType;
					}

					// Add Paper Part
					PaperPartModel modelPart = new PaperPartModel();
					modelPart.UID = item.UID;
					modelPart.Type = qstnType;
					if (String.IsNullOrEmpty(item.QstnTypeName)) {
						modelPart.QstnTypeName = Db.__QstnTypes.ToStr(qstnType);
					}
					else {
						modelPart.QstnTypeName = item.QstnTypeName;
					}
					if (item.ScoreCorrect != null) modelPart.ScoreCorrect = (int)item.ScoreCorrect.Value;
					if (item.ScoreError != null) modelPart.ScoreWrong = (int)item.ScoreError.Value;
					modelPart.NumOfBlanks = item.NumOfBlank ?? 1;
					modelPart.NumOfChoices = item.NumOfChoice ?? 4;
					modelPart.Title = item.Title;
					model.AddPaperPart(modelPart);

					// Add Qstn
					foreach (var itemQstn in item.Qstn.OrderBy(p => p.OrderNo)) {
						// index counts rows across every part and the method returns on reaching
						// the second, so all parts read so far are kept with one item. Example:
						// parts A (q1) and B (q2, q3) give [A, q1, B].
						index += 1;
						if (index == 2) return model;
						if (itemQstn.Type == (byte)LazyTest.Db.QstnTypes.CaseAnalysis) {
							CaseModel caseM = new CaseModel()
	{
		UID = itemQstn.UID,
		RtfContent = itemQstn.RtfContent
	};
							model.InsertCaseAt(model.ListItems.Count, caseM);
							continue;
						}
						LazyTest.Model.QstnModel qstnModel = new LazyTest.Model.QstnModel()
{
	Answer = itemQstn.Answer,
	NumOfBlanks = itemQstn.NumOfBlanks ?? 1,
	NumOfChoices = itemQstn.NumOfChoice ?? 4,
	RtfAnalysis = itemQstn.RtfAnalysis,
	RtfContent = itemQstn.RtfContent,
	Type = (QstnTypes)itemQstn.Type.Value,
	ScoreCorrect = modelPart.ScoreCorrect,
	ScoreWrong = modelPart.ScoreWrong,
	UID = itemQstn.UID
};
						model.InsertQstnAt(model.ListItems.Count, qstnModel);
					}
				}
			}
			return model;
		}

		/// <summary>
		/// Converts a model back into Paper, PaperPart and Qstn rows. The local part tracks the
		/// last part seen, and each following question or case is attached to it, so ListItems must
		/// start with a part, as GetValidationError requires.
		/// </summary>
		public static Paper ToPaper(PaperModel paperM) {
			Paper paper = new Paper();
			paper.UID = paperM.UID;
			paper.CourseUID = paperM.CourseUID;
			paper.Creator = paperM.Creator;
			paper.OrderNo = paperM.OrderNo;
			paper.Profile = paperM.Profile;
			paper.Title = paperM.Title;
			paper.Type = paperM.Type;

			PaperPart part = null;
			foreach (var item in paperM.ListItems) {
				if (item is PaperPartModel) {
					part = new PaperPart();
					var modelPart = item as PaperPartModel;
					part.UID = modelPart.UID;
					part.NumOfChoice = modelPart.NumOfChoices;
					part.NumOfBlank = modelPart.NumOfBlanks;
					part.OrderNo = modelPart.OrderNo;
					part.Paper = paper;
					part.PaperUID = paper.UID;
					part.QstnType = (byte)modelPart.Type;
					part.ScoreCorrect = modelPart.ScoreCorrect;
					part.ScoreError = modelPart.ScoreWrong;
					part.QstnTypeName = modelPart.QstnTypeName;
					part.Title = modelPart.Title;
					paper.PaperPart.Add(part);
					continue;
				}
				if (item is QstnModel) {
					LazyTest.Db.Qstn qstnDb = new LazyTest.Db.Qstn();
					QstnModel qstnModel = item as QstnModel;
					qstnDb.Answer = qstnModel.Answer;
					qstnDb.UID = qstnModel.UID;
					// CreationTime is stamped from the local clock at conversion, not carried over
					// from the model.
					qstnDb.CreationTime = DateTime.Now;
					qstnDb.Creator = paper.Creator;
					// Blank and choice counts come from the owning part, not from the question
					// model.
					qstnDb.NumOfBlanks = part.NumOfBlank;
					qstnDb.NumOfChoice = part.NumOfChoice;
					qstnDb.OrderNo = qstnModel.OrderNo;
					qstnDb.QstnNo = qstnModel.QstnNo;
					qstnDb.PaperPart = part;
					qstnDb.PartUID = part.UID;
					qstnDb.RtfContent = qstnModel.RtfContent;
					qstnDb.RtfAnalysis = qstnModel.RtfAnalysis;
					qstnDb.Type = (byte)qstnModel.Type;

					// PlainContent is the RTF content reduced to text by RtfHelper.RtfToText.
					qstnDb.PlainContent = RtfHelper.RtfToText(qstnDb.RtfContent);

					part.Qstn.Add(qstnDb);
					continue;
				}
				// Cases are stored as Qstn rows of the case-analysis type with CaseOrder kept in
				// QstnNo; LoadFrom turns such rows back into CaseModel items.
				if (item is CaseModel) {
					LazyTest.Db.Qstn qstnDb = new LazyTest.Db.Qstn();
					CaseModel caseM = item as CaseModel;
					qstnDb.UID = caseM.UID;
					qstnDb.RtfContent = caseM.RtfContent;
					qstnDb.PaperPart = part;
					qstnDb.PartUID = part.UID;
					qstnDb.Type = (byte)QstnTypes.CaseAnalysis;
					qstnDb.OrderNo = caseM.OrderNo;
					qstnDb.QstnNo = caseM.CaseOrder;
					part.Qstn.Add(qstnDb);
					continue;
				}
			}
			return paper;
		}

		/// <summary>
		/// Creates an empty paper for a course with a fresh UID; a part must be added before any
		/// question or case.
		/// </summary>
		public PaperModel(Guid courseUID, string title, string type, string profile, int orderNo, string _operator) {
			UID = Guid.NewGuid();
			Title = title;
			Type = type;
			Profile = profile;
			OrderNo = orderNo;
			Creator = _operator;
			ListItems = new List<IPaperItem>();
			this.CourseUID = courseUID;
		}

		/// <summary>
		/// Parts are only ever appended at the end, then the list is renumbered and ItemAdded is
		/// raised.
		/// </summary>
		public void AddPaperPart(PaperPartModel prt) {
			ListItems.Add(prt);
			_rebuild();
			OnItemAdded(new PaperItemAddedEventArgs(prt));
		}

		public void AddPaperPart(LazyTest.Db.QstnTypes type, string title, string qstnTypeName, int scoreCorrect, int scoreWrong, int numOfChoices, int numOfBlanks) {
			PaperPartModel partModel = new PaperPartModel(type, title, qstnTypeName, scoreCorrect, scoreWrong, numOfChoices, numOfBlanks);
			ListItems.Add(partModel);
			_rebuild();
			OnItemAdded(new PaperItemAddedEventArgs(partModel));
		}

		/// <summary>
		/// Inserts a blank question that copies the type, type name, scores and counts of the
		/// nearest part before index; index may equal Count to append. Example: with [Part, Q],
		/// InsertQstnAt(2) appends a question using that part's settings.
		/// </summary>
		public void InsertQstnAt(int index) {
			PaperPartModel prtModel = _findPartBefore(index);
			if (index > ListItems.Count || index < 0)
				throw new InvalidOperationException(Strings.InsertQstnAtInvalidPosition);
			if (prtModel == null)
				throw new InvalidOperationException(Strings.InsertQstnWithoutParts);
			QstnModel qstnModel = new QstnModel(prtModel.Type, prtModel.QstnTypeName, prtModel.ScoreCorrect, prtModel.ScoreWrong, prtModel.NumOfChoices, prtModel.NumOfBlanks);
			ListItems.Insert(index, qstnModel);
			_rebuild();
			OnItemAdded(new PaperItemAddedEventArgs(qstnModel));
		}

		/// <summary>
		/// Same checks as the overload above, but the given question keeps its own type and scores;
		/// only its position and numbers change.
		/// </summary>
		public void InsertQstnAt(int index, QstnModel qstnM) {
			PaperPartModel prtModel = _findPartBefore(index);
			if (index > ListItems.Count || index < 0)
				throw new InvalidOperationException(Strings.InsertQstnAtInvalidPosition);
			if (prtModel == null)
				throw new InvalidOperationException(Strings.InsertQstnWithoutParts);
			ListItems.Insert(index, qstnM);
			_rebuild();
			OnItemAdded(new PaperItemAddedEventArgs(qstnM));
		}

		/// <summary>
		/// A case also needs a part somewhere before index, so index 0 always fails.
		/// </summary>
		public void InsertCaseAt(int index, CaseModel _case) {
			PaperPartModel prtModel = _findPartBefore(index);
			if (index > ListItems.Count || index < 0)
				throw new InvalidOperationException(Strings.InsertCaseAtInvalidPosition);
			if (prtModel == null)
				throw new InvalidOperationException(Strings.InsertCaseWithoutParts);
			ListItems.Insert(index, _case);
			_rebuild();
			OnItemAdded(new PaperItemAddedEventArgs(_case));
		}

		public void InsertCaseAt(int index) {
			PaperPartModel prtModel = _findPartBefore(index);
			if (index > ListItems.Count || index < 0)
				throw new InvalidOperationException(Strings.InsertCaseAtInvalidPosition);
			if (prtModel == null)
				throw new InvalidOperationException(Strings.InsertCaseWithoutParts);
			CaseModel caseModel = new CaseModel();
			ListItems.Insert(index, caseModel);
			_rebuild();
			OnItemAdded(new PaperItemAddedEventArgs(caseModel));
		}

		/// <summary>
		/// Walks back from the question's position and returns the nearest case, or null when the
		/// part header or the list start comes first. Example: in [Part, Case, Q, Q] the question
		/// at 3 returns the case at 1.
		/// </summary>
		public CaseModel GetQstnCase(QstnModel qstn) {
			for (int i = qstn.OrderNo - 1; i >= 0; i--) {
				if (ListItems[i] is PaperPartModel)
					break;
				if (ListItems[i] is CaseModel)
					return (CaseModel)ListItems[i];
			}
			return null;
		}

		/// <param name="index">Index in collection</param>
		public void DeleteAt(int index) {
			// Index must name an existing item, so Count itself is rejected here, unlike in the
			// insert methods.
			if (index >= ListItems.Count || index < 0)
				throw new InvalidOperationException(Strings.PaperItemNotFound);
			var item = ListItems[index];
			// A part can be removed only when it is the last item or is directly followed by
			// another part, that is, when it owns no questions or cases.
			if (item is PaperPartModel) {
				if (index < ListItems.Count - 1 && !(ListItems[index + 1] is PaperPartModel))
					throw new InvalidOperationException(Strings.CannotDeletePartWhenItHasQstn);
			}
			ListItems.Remove(item);
			// ItemDeleted fires after renumbering, so handlers see the new positions of the
			// remaining items.
			_rebuild();
			OnItemDeleted(new PaperItemDeletedEventArgs(item));
		}

		/// <summary>
		/// Copies the part's current Type onto each question between this part and the next one,
		/// raising QstnTypeChanged once per question; cases in that range keep their type.
		/// </summary>
		public void ChangeQstnTypes(PaperPartModel _part) {
			for (int i = _part.OrderNo + 1; i < ListItems.Count; ++i) {
				if (ListItems[i] is PaperPartModel)
					return;
				if (ListItems[i] is QstnModel) {
					QstnModel qstn = ((QstnModel)ListItems[i]);
					qstn.Type = _part.Type;
					OnQstnTypeChanged(new PaperQstnTypeChangedEventArgs(qstn.UID, qstn.Type));
				}
			}
		}

		/// <summary>
		/// Returns the nearest part below index, or null; the insert methods use it to find which
		/// part a new item joins.
		/// </summary>
		PaperPartModel _findPartBefore(int index) {
			for (int i = index - 1; i >= 0; i--) {
				if (ListItems[i] is PaperPartModel)
					return (ListItems[i] as PaperPartModel);
			}
			return null;
		}

		/// <summary>
		/// Renumbers all items in one pass: OrderNo is the list position, PartNo counts parts from
		/// 1, and QstnNo and CaseOrder restart at 1 after each part. Example: [Part, Case, Q, Q,
		/// Part, Q] gets OrderNo 0 to 5, PartNo 1 and 2, CaseOrder 1, and QstnNo 1, 2, then 1.
		/// </summary>
		void _rebuild() {
			int index = 0;
			int qstnNo = 1;
			int partNo = 1;
			int caseOrder = 1;
			foreach (var item in ListItems) {
				item.OrderNo = index++;
				if (item is QstnModel) {
					QstnModel qstn = item as QstnModel;
					// Questions of the case-analysis type keep their existing QstnNo and do not
					// advance the count.
					if (qstn.Type != QstnTypes.CaseAnalysis)
						qstn.QstnNo = qstnNo++;
				}
				else if (item is PaperPartModel) {
					PaperPartModel prt = item as PaperPartModel;
					qstnNo = caseOrder = 1;
					prt.PartNo = partNo++;
				}
				else if (item is CaseModel) {
					CaseModel _case = item as CaseModel;
					_case.CaseOrder = caseOrder++;
				}
			}
		}

		/// <summary>
		/// Returns the position of the next part after the given one, or Count when it is the last
		/// part.
		/// </summary>
		int _nextPartIndex(PaperPartModel part) {
			int count = part.OrderNo + 1;
			for (; count < ListItems.Count; ++count) {
				if (ListItems[count] is PaperPartModel)
					break;
			}
			return count;
		}

		public List<IPaperItem> ListItems { get; set; }
		public Guid UID { get; set; }
		public string Title { get; set; }
		public string Type { get; set; }
		public string Profile { get; set; }
		public Guid? CourseUID { get; set; }
		/// <summary>
		/// In Course
		/// </summary>
		/// <value>The order no.</value>
		public int OrderNo { get; set; }
		public string Creator { get; set; }

		/// <summary>
		/// NonSerialized keeps subscribers out of the paper's binary serialization.
		/// </summary>
		[NonSerialized]
		private EventHandler<PaperQstnTypeChangedEventArgs> _QstnTypeChanged;
		/// <summary>
		/// Add and remove swap the delegate with Interlocked.CompareExchange and retry until no
		/// other thread changed it in between, so concurrent subscriptions are not lost.
		/// </summary>
		public event EventHandler<PaperQstnTypeChangedEventArgs> QstnTypeChanged {
			add {
				EventHandler<PaperQstnTypeChangedEventArgs> handlers = _QstnTypeChanged;
				EventHandler<PaperQstnTypeChangedEventArgs> oldHandlers;
				do {
					oldHandlers = handlers;
					EventHandler<PaperQstnTypeChangedEventArgs> newHandlers = (EventHandler<PaperQstnTypeChangedEventArgs>)Delegate.Combine(oldHandlers, value);
					handlers = System.Threading.Interlocked.CompareExchange<EventHandler<PaperQstnTypeChangedEventArgs>>(ref _QstnTypeChanged, newHandlers, oldHandlers);
				} while (handlers != oldHandlers);
			}
			remove {
				EventHandler<PaperQstnTypeChangedEventArgs> handlers = _QstnTypeChanged;
				EventHandler<PaperQstnTypeChangedEventArgs> oldHandlers;
				do {
					oldHandlers = handlers;
					EventHandler<PaperQstnTypeChangedEventArgs> newHandlers = (EventHandler<PaperQstnTypeChangedEventArgs>)Delegate.Remove(oldHandlers, value);
					handlers = System.Threading.Interlocked.CompareExchange<EventHandler<PaperQstnTypeChangedEventArgs>>(ref _QstnTypeChanged, newHandlers, oldHandlers);
				} while (handlers != oldHandlers);
			}
		}

		/// <summary>
		/// The field is read into a local first, so a handler removed on another thread between the
		/// check and the call cannot cause a null invocation.
		/// </summary>
		protected virtual void OnQstnTypeChanged(PaperQstnTypeChangedEventArgs e) {
			EventHandler<PaperQstnTypeChangedEventArgs> handler = _QstnTypeChanged;
			if (handler != null) {
				handler(this, e);
			}
		}

		[NonSerialized]
		private EventHandler<PaperItemAddedEventArgs> _ItemAdded;
		/// <summary>
		/// Uses the same compare-and-swap add and remove as QstnTypeChanged.
		/// </summary>
		public event EventHandler<PaperItemAddedEventArgs> ItemAdded {
			add {
				EventHandler<PaperItemAddedEventArgs> handlers = _ItemAdded;
				EventHandler<PaperItemAddedEventArgs> oldHandlers;
				do {
					oldHandlers = handlers;
					EventHandler<PaperItemAddedEventArgs> newHandlers = (EventHandler<PaperItemAddedEventArgs>)Delegate.Combine(oldHandlers, value);
					handlers = System.Threading.Interlocked.CompareExchange<EventHandler<PaperItemAddedEventArgs>>(ref _ItemAdded, newHandlers, oldHandlers);
				} while (handlers != oldHandlers);
			}
			remove {
				EventHandler<PaperItemAddedEventArgs> handlers = _ItemAdded;
				EventHandler<PaperItemAddedEventArgs> oldHandlers;
				do {
					oldHandlers = handlers;
					EventHandler<PaperItemAddedEventArgs> newHandlers = (EventHandler<PaperItemAddedEventArgs>)Delegate.Remove(oldHandlers, value);
					handlers = System.Threading.Interlocked.CompareExchange<EventHandler<PaperItemAddedEventArgs>>(ref _ItemAdded, newHandlers, oldHandlers);
				} while (handlers != oldHandlers);
			}
		}

		protected virtual void OnItemAdded(PaperItemAddedEventArgs e) {
			EventHandler<PaperItemAddedEventArgs> handler = _ItemAdded;
			if (handler != null) {
				handler(this, e);
			}
		}

		[NonSerialized]
		private EventHandler<PaperItemDeletedEventArgs> _ItemDeleted;
		/// <summary>
		/// Uses the same compare-and-swap add and remove as QstnTypeChanged.
		/// </summary>
		public event EventHandler<PaperItemDeletedEventArgs> ItemDeleted {
			add {
				EventHandler<PaperItemDeletedEventArgs> handlers = _ItemDeleted;
				EventHandler<PaperItemDeletedEventArgs> oldHandlers;
				do {
					oldHandlers = handlers;
					EventHandler<PaperItemDeletedEventArgs> newHandlers = (EventHandler<PaperItemDeletedEventArgs>)Delegate.Combine(oldHandlers, value);
					handlers = System.Threading.Interlocked.CompareExchange<EventHandler<PaperItemDeletedEventArgs>>(ref _ItemDeleted, newHandlers, oldHandlers);
				} while (handlers != oldHandlers);
			}
			remove {
				EventHandler<PaperItemDeletedEventArgs> handlers = _ItemDeleted;
				EventHandler<PaperItemDeletedEventArgs> oldHandlers;
				do {
					oldHandlers = handlers;
					EventHandler<PaperItemDeletedEventArgs> newHandlers = (EventHandler<PaperItemDeletedEventArgs>)Delegate.Remove(oldHandlers, value);
					handlers = System.Threading.Interlocked.CompareExchange<EventHandler<PaperItemDeletedEventArgs>>(ref _ItemDeleted, newHandlers, oldHandlers);
				} while (handlers != oldHandlers);
			}
		}

		protected virtual void OnItemDeleted(PaperItemDeletedEventArgs e) {
			EventHandler<PaperItemDeletedEventArgs> handler = _ItemDeleted;
			if (handler != null) {
				handler(this, e);
			}
		}

		/// <summary>
		/// Returns the questions that come right after a part and before any case in it; once a
		/// case appears, the part's remaining questions are skipped. Example: [Part, Q1, Case, Q2,
		/// Part, Q3] gives Q1 and Q3.
		/// </summary>
		public IEnumerable<QstnModel> GetQstnsNotCase() {
			bool skip = true;
			List<QstnModel> result = new List<QstnModel>();
			foreach (var item in ListItems) {

				if (item is CaseModel) {
					skip = true;
					continue;
				}
				if (item is QstnModel) {
					if (!skip) {
						result.Add(item as QstnModel);
					}
					continue;
				}
				if (item is PaperPartModel) {
					skip = false;
					continue;
				}
			}
			return result;
		}

		/// <summary>
		/// Returns null when valid, or else the message for the first broken rule: the list is
		/// non-empty, it starts with a part, and every part is followed by a non-part item.
		/// </summary>
		public string GetValidationError() {
			if (ListItems == null || ListItems.Count < 1)
				return Strings.PaperCannotBeEmpty;
			if (!(ListItems[0] is PaperPartModel))
				return Strings.PapersFirstElementShouldBePart;
			foreach (var item in ListItems) {
				if (item is PaperPartModel) {
					// OrderNo is used as the list index here, so _rebuild must have run; a part in
					// the last position has nothing after it and fails.
					if (item.OrderNo == ListItems.Count - 1 || ListItems[item.OrderNo + 1] is PaperPartModel)
						return Strings.PaperPartMustHaveQstn;
				}
			}

			return null;
		}


		/// <summary>
		/// Every question in list order, including those under cases, but not the cases themselves.
		/// </summary>
		public IEnumerable<QstnModel> GetAllQstns() {
			List<QstnModel> result = new List<QstnModel>();
			foreach (var item in ListItems) {
				if (item is QstnModel) {
					result.Add(item as QstnModel);
				}
			}
			return result;
		}

		/// <summary>
		/// Walks back from the question's position to its owning part; a question with no part
		/// before it throws.
		/// </summary>
		public PaperPartModel GetQstnPrtBefore(QstnModel qstnModel) {
			for (int i = qstnModel.OrderNo - 1; i >= 0; --i) {
				if (ListItems[i] is PaperPartModel)
					return (ListItems[i] as PaperPartModel);
			}
			throw new Exception(Strings.InvalidPaper_PrtMissing);
		}

		/// <summary>
		/// The first part after the question, or null when the question is in the last part.
		/// </summary>
		public PaperPartModel GetQstnPrtNext(QstnModel qstnModel) {
			for (int i = qstnModel.OrderNo + 1; i < ListItems.Count; i++) {
				if (ListItems[i] is PaperPartModel)
					return ListItems[i] as PaperPartModel;
			}
			return null;
		}

		/// <summary>
		/// Returns the position of the case's last item, stopping before the next case or part.
		/// Example: in [Part, Case, Q, Q, Part] the case at 1 ends at 3; a case with nothing after
		/// it returns its own position.
		/// </summary>
		public int GetCaseEnd(CaseModel @case) {
			int i = @case.OrderNo;
			for (; i < ListItems.Count - 1; i++) {
				if (ListItems[i + 1] is CaseModel || ListItems[i + 1] is PaperPartModel)
					break;
			}
			return i;
		}

		/// <summary>
		/// Lazily yields the questions between a part and the next part, including those under
		/// cases; ListItems is read only as the sequence is enumerated.
		/// </summary>
		public IEnumerable<QstnModel> GetAllPrtQstns(PaperPartModel paperPartModel) {
			for (int i = paperPartModel.OrderNo + 1; i < ListItems.Count; i++) {
				if (ListItems[i] is PaperPartModel)
					break;
				if (ListItems[i] is QstnModel)
					yield return ListItems[i] as QstnModel;
			}
		}
	}
}
