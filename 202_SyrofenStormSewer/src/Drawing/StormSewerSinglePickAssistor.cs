/*
 * Runs one pick of a domain element from the drawing to fill a field in an element editor. The
 * constructor only stores its inputs. DoSinglePick builds the pick, hooks its end event, shows an
 * assisting form, announces StartDrawingSelection, and starts the pick through the feature
 * manager. When the selection ends, the handler unhooks itself, writes any picked id into the
 * named positioning field at the stored position, and announces EndDrawingSelection to close the
 * start notice.
 */
using Syrofen.Domain;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Mapping.Forms;
using Syrofen.Mapping.Support;

namespace Syrofen.StormSewer.Drawing
{
	public class StormSewerSinglePickAssistor
	{
		private IFeatureManager m_featureManager = null;
		private IDomainDataSet m_domainDataSet = null;
		private IDomainElementEditorModel m_editorModel = null;
		private string m_stringFieldName = null;
		private int[] m_intValidElementTypeIDs = null;
		private bool m_boolUseFind = false;
		private object m_objectOwnerWindow = null;
		private bool m_boolIsAutoCADObserving = false;
		private ISinglePick m_singlePick = null; 
		private SelectFromDrawingAssistanceForm m_formSelectFromDrawingAssistanceForm = null;
		private int m_intPosition = 0;
		ApplicationEventChannel m_applicationEventChannel = null;

		public StormSewerSinglePickAssistor(IFeatureManager featureManager, 
									 IDomainDataSet domainDataSet, 
									 IDomainElementEditorModel editorModel, 
									 string fieldName, 
									 int[] validElementTypeIDs, 
									 bool useFind, 
									 object ownerWindow,
									 bool isAutoCADObserving,
									 int position,
									ApplicationEventChannel applicationEventChannel)
		{
			m_featureManager = featureManager;
			m_domainDataSet = domainDataSet;
			m_editorModel = editorModel;
			m_stringFieldName = fieldName;
			m_intValidElementTypeIDs = validElementTypeIDs;
			m_boolUseFind = useFind;	
			m_objectOwnerWindow = ownerWindow;
			m_boolIsAutoCADObserving = isAutoCADObserving;
			m_intPosition = position;
			m_applicationEventChannel = applicationEventChannel;
		}

		public void DoSinglePick()
		{
			// Each call creates a new pick and a new form; the handler is hooked before the pick
			// starts so the end event cannot be missed.
			SinglePick = new SelectionSinglePick(DomainDataSet, ElementEditorModel, FieldName, ValidElementTypeIDs);
			SinglePick.SelectionEnded += new SelectionEndedEventHandler(SinglePick_SelectionEnded);

			SelectFromDrawingAssistanceForm = new SelectFromDrawingAssistanceForm(SinglePick, FeatureManager);

			// With UseFind set, the form also offers find, limited to the same valid element
			// types.
			if (UseFind)
			{
				SelectFromDrawingAssistanceForm.UseFind(ValidElementTypeIDs);
			}

			Syrofen.Framework.Windows.Forms.Library.FormLibrary.Show(SelectFromDrawingAssistanceForm, OwnerWindow);
			ApplicationEventChannel.NotifyApplicationChanged(this, 
				Syrofen.Framework.Application.ApplicationChangeType.StartDrawingSelection);

			// When observing AutoCAD, the pick goes through the feature manager's DoSinglePick
			// with a prompt. Otherwise the manager is cast to StandAloneFeatureManagerBase, which
			// throws InvalidCastException for any other manager type.
			if (IsAutoCADObserving)
			{
				FeatureManager.DoSinglePick(SinglePick, false, "Select entity:");
			}
			else
			{
				((StandAloneFeatureManagerBase)FeatureManager).DoSingleElementPick(SinglePick);
			}
		}

		private ISinglePick SinglePick
		{
			get
			{
				return m_singlePick;
			}
			set
			{
				m_singlePick = value;
			}
		}

		private IFeatureManager FeatureManager
		{
			get
			{
				return m_featureManager;
			}
		}

		private IDomainDataSet DomainDataSet
		{
			get
			{
				return m_domainDataSet;
			}
		}

		private IDomainElementEditorModel ElementEditorModel
		{
			get
			{
				return m_editorModel;
			}
		}

		private string FieldName
		{
			get
			{
				return m_stringFieldName;
			}
		}

		private int[] ValidElementTypeIDs
		{
			get
			{
				return m_intValidElementTypeIDs;
			}
		}
		private bool UseFind
		{
			get
			{
				return m_boolUseFind;
			}
		}

		private object OwnerWindow
		{
			get
			{
				return m_objectOwnerWindow;
			}
		}

		private bool IsAutoCADObserving
		{
			get
			{
				return m_boolIsAutoCADObserving;
			}
		}

		private SelectFromDrawingAssistanceForm SelectFromDrawingAssistanceForm
		{
			get
			{
				return m_formSelectFromDrawingAssistanceForm;
			}
			set
			{
				m_formSelectFromDrawingAssistanceForm = value;
			}
		}

		/// <summary>
		/// This is the index handed to SetValueAt when the picked id is written into the
		/// positioning field.
		/// </summary>
		private int Position
		{
			get
			{
				return m_intPosition;
			}
		}
		
		private ApplicationEventChannel ApplicationEventChannel
		{
			get
			{
				return m_applicationEventChannel;
			}
		}

		private void SinglePick_SelectionEnded(object sender, SelectionEndedEventArgs e)
		{
			// Removing a new delegate for the same method and target detaches the original
			// handler, because delegates compare by target and method, so each pick ends this
			// handler once.
			SinglePick.SelectionEnded -= new SelectionEndedEventHandler(SinglePick_SelectionEnded);

			// An id of zero or less means nothing was picked. The field is then left unchanged,
			// but EndDrawingSelection is still sent.
			if (e.Id > 0)
			{
				((IPositioningFieldDefinition)ElementEditorModel.FieldDefinitionNamed(FieldName)).SetValueAt(Position, e.Id);
			}

			ApplicationEventChannel.NotifyApplicationChanged(this, 
				Syrofen.Framework.Application.ApplicationChangeType.EndDrawingSelection);
		}
	}
}
