/*
 * Drives the drag side of a chat window. GetDataObject packs the drag offset, the window and the
 * session context into a DataObject for drop targets to read. DragStarted fills the shared popup
 * with a scaled live snapshot of the window. FinishDrag runs when the drag ends. If no target took
 * the drop and the window holds more than one session, it moves the current session into a new
 * window at the cursor. It always closes the popup.
 */
using System;
using ALVEVAN.Helper;
using ALVEVAN.Helper.DropAndDrag;
using ALVEVAN.WPF.Context;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Media;
using ALVEVAN.WPF.Views;
using System.Windows.Controls.Primitives;
using StringResources;
using ChatClient;
namespace ChatDragSources
{
	internal class DragSourceAdvisor : IDragSourceAdvisor
	{
		private WinSingleChat chatWindow;

		private UIElement sourceUI;

		private SessionContext sessionContext;

		/// <summary>
		/// Static, so every advisor shares one popup, and each DragStarted replaces its child.
		/// </summary>
		private static Popup feedbackPopup = new Popup();

		public WinSingleChat WinSingleChat
		{
			get
			{
				return chatWindow;
			}
			set
			{
				chatWindow = value;
			}
		}

		public SessionContext SessionContext
		{
			get
			{
				return sessionContext;
			}
			set
			{
				sessionContext = value;
			}
		}

		public UIElement SourceUI
		{
			get
			{
				return sourceUI;
			}
			set
			{
				sourceUI = value;
			}
		}

		public DragDropEffects SupportedEffects
		{
			get
			{
				return DragDropEffects.Copy | DragDropEffects.Move;
			}
		}

		public UIElement TopContainer
		{
			get
			{
				return chatWindow.Content as UIElement;
			}
		}

		public Popup VisualFeedback
		{
			get
			{
				return feedbackPopup;
			}
		}

		public void DragStarted()
		{
			// The height keeps the layout's aspect ratio, so an 800x600 layout gives a 200x150
			// preview.
			Rectangle rectangle = new Rectangle
			{
				Width = 200.0,
				Height = 200.0 / WinSingleChat.LayoutRoot.ActualWidth * WinSingleChat.LayoutRoot.ActualHeight,
				RadiusX = 3.0,
				RadiusY = 3.0,
				Stroke = new SolidColorBrush(Colors.Black),
				StrokeThickness = 0.0
			};
			// The brush paints the live layout root, so the preview follows the window's current
			// content.
			rectangle.Fill = new VisualBrush(WinSingleChat.LayoutRoot)
			{
				Stretch = Stretch.Uniform
			};
			rectangle.Opacity = 0.6;
			rectangle.IsHitTestVisible = false;
			feedbackPopup.AllowsTransparency = true;
			feedbackPopup.Child = rectangle;
		}

		public void FinishDrag(UIElement element, DragDropEffects effects)
		{
			try
			{
				// None means no target accepted the drop. Requiring more than one session keeps
				// the last conversation in its original window.
				if (effects == DragDropEffects.None && chatWindow.SessionContextList.Count > 1)
				{
					SessionContext currentSessionContext = chatWindow.CurrentSessionContext;
					if (currentSessionContext != null)
					{
						chatWindow.RemoveSession(currentSessionContext);
						WinSingleChat winSingleChat = new WinSingleChat(currentSessionContext);
						// A 20-pixel offset up and left places the new window's corner just under
						// the cursor.
						winSingleChat.Left = MouseHelper.GetCursorPos().X - 20.0;
						winSingleChat.Top = MouseHelper.GetCursorPos().Y - 20.0;
						AppState.BindTopmostToMainWindow(winSingleChat);
						winSingleChat.Show();
					}
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				// Runs even when detaching throws, so the feedback popup never stays open after a
				// drag.
				if (VisualFeedback.IsOpen)
				{
					VisualFeedback.IsOpen = false;
				}
			}
		}

		public DataObject GetDataObject(UIElement element, Point offset)
		{
			// Three entries go in under separate format keys: the offset, the source window and
			// the session context.
			DataObject dataObject = new DataObject();
			dataObject.SetData(StringLookup.DecodeStringAt(148210), offset);
			dataObject.SetData(StringLookup.DecodeStringAt(148224), chatWindow);
			dataObject.SetData(StringLookup.DecodeStringAt(148240), sessionContext);
			return dataObject;
		}

		public bool IsDraggable(UIElement element)
		{
			return true;
		}
	}
}
