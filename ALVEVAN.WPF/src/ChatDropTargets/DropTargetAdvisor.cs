/*
 * Acts as the drop side of chat-window dragging for one window. IsValidDataObject checks incoming
 * drag data and keeps it in pendingData, which ShowDropPreview and StopDropPreview then read while
 * the pointer hovers. OnDropCompleted takes the dragged window out of the data and hands its
 * current session context over to this window.
 */
using System;
using ALVEVAN.WPF.Context;
using ALVEVAN.Helper.DropAndDrag;
using System.Windows;
using System.Windows.Shapes;
using ALVEVAN.WPF.Views;
using StringResources;
namespace ChatDropTargets
{
	internal class DropTargetAdvisor : IDropTargetAdvisor
	{
		/// <summary>
		/// The window that receives drops; it must be set before validation or drop, since both
		/// compare against it or call it.
		/// </summary>
		private WinSingleChat chatWindow;

		private UIElement targetUI;

		/// <summary>
		/// The last data accepted by IsValidDataObject, or null after a rejection, in which case
		/// both preview methods do nothing.
		/// </summary>
		private IDataObject pendingData;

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

		public UIElement TargetUI
		{
			get
			{
				return targetUI;
			}
			set
			{
				targetUI = value;
			}
		}

		public Point GetOffsetPoint(IDataObject data)
		{
			return (Point)data.GetData(StringLookup.DecodeStringAt(144236));
		}

		public UIElement GetVisualFeedback(IDataObject data)
		{
			// Zero-size and not hit-testable, so the feedback never shows and never captures mouse
			// events under the pointer.
			return new Rectangle
			{
				Width = 0.0,
				Height = 0.0,
				Opacity = 0.5,
				IsHitTestVisible = false
			};
		}

		public bool IsValidDataObject(IDataObject data)
		{
			string format = StringLookup.DecodeStringAt(144250);
			if (!data.GetDataPresent(format))
			{
				pendingData = null;
				return false;
			}
			try
			{
				DataObject dataObject = (DataObject)data;
				Window window = (Window)dataObject.GetData(StringLookup.DecodeStringAt(144266));
				// A drag that started in this same window is rejected, so a conversation cannot be
				// dropped back onto its own window.
				if (window == chatWindow)
				{
					pendingData = null;
					return false;
				}
				pendingData = data;
				return true;
			}
			catch (Exception)
			{
				// A failed cast or lookup counts as invalid, but pendingData keeps its previous
				// value.
				return false;
			}
		}

		public void OnDropCompleted(IDataObject data, Point dropPoint)
		{
			DataObject dataObject = (DataObject)data;
			WinSingleChat winSingleChat = (WinSingleChat)dataObject.GetData(StringLookup.DecodeStringAt(144282));
			// A drop onto the source window itself changes nothing.
			if (winSingleChat != chatWindow)
			{
				SessionContext currentSessionContext = winSingleChat.CurrentSessionContext;
				// The source window runs RemoveSession on the context first, then the target runs
				// AddSession on it, and only then is the preview stopped.
				winSingleChat.RemoveSession(currentSessionContext);
				chatWindow.AddSession(currentSessionContext);
				chatWindow.StopDropPreview();
			}
		}

		public void ShowDropPreview()
		{
			if (pendingData != null)
			{
				WinSingleChat winSingleChat = (WinSingleChat)pendingData.GetData(StringLookup.DecodeStringAt(144298));
				chatWindow.ShowDropPreview(winSingleChat.CurrentSessionContext);
			}
		}

		public void StopDropPreview()
		{
			if (pendingData != null)
			{
				WinSingleChat winSingleChat = (WinSingleChat)pendingData.GetData(StringLookup.DecodeStringAt(144314));
				chatWindow.StopDropPreview();
			}
		}
	}
}
