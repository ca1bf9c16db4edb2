/*
 * Holds the chat client's process-wide session state in static fields: the signed-in person and
 * employee, the session id, contact and customer lists, a connection flag and the network adapter
 * that reaches the server. The static constructor reads the adapter details once, before any other
 * member runs. Lookup methods scan the contact lists in a fixed order, and the chat history is
 * kept with the most recent entry first. Window helpers keep one window per type, customer id or
 * URL in shared lists and bring an existing one back instead of opening a second. The remaining
 * methods build web page URLs from the login person and session ids, gated by license checks and
 * the employee's permission list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ConnectionFormats;
using LicenseGate;
using ALVEVAN.Business;
using ALVEVAN.Business.Local;
using ALVEVAN.Controls;
using ALVEVAN.Entity;
using ALVEVAN.Enum;
using ALVEVAN.Helper;
using ALVEVAN.WPF.Context;
using ALVEVAN.WPF.Views;
using PersonDirectory;
using SessionHolder;
using StringResources;

namespace ChatClient
{
	internal static class AppState
	{
		/// <summary>
		/// Reduces the process working set once it grows large, and stops trying for the rest of
		/// the run after the first failure.
		/// </summary>
		internal class MemoryTrimmer
		{
			internal static void TrimWorkingSet()
			{
				if (!MemoryTrimmer.hasFailed)
				{
					Process currentProcess = null;
					try
					{
						currentProcess = Process.GetCurrentProcess();
						// WorkingSet64 is in bytes, so trimming starts only above 157286400 bytes
						// (150 MiB); smaller processes are left alone.
						if (currentProcess != null && currentProcess.WorkingSet64 > 157286400L)
						{
							// Assigning the current limits back to themselves changes no setting,
							// but the assignment goes through the operating system call that sets
							// working-set size, which lets Windows page out part of the working
							// set.
							currentProcess.MinWorkingSet = currentProcess.MinWorkingSet;
							currentProcess.MaxWorkingSet = currentProcess.MaxWorkingSet;
						}
					}
					catch
					{
						// Any exception, such as missing rights to change working-set limits, sets
						// this flag, and every later call then returns at once without retrying.
						MemoryTrimmer.hasFailed = true;
					}
					finally
					{
						// Process wraps an operating-system handle, so it is disposed on both the
						// success and failure paths.
						if (currentProcess != null)
						{
							currentProcess.Dispose();
							currentProcess = null;
						}
					}
				}
			}

			private static bool hasFailed;
		}

		/// <summary>
		/// Runs before the first use of any AppState member, so the adapter fields are filled, or
		/// left empty, before callers read them.
		/// </summary>
		static AppState()
		{
			LoadNetworkInfo();
		}

		internal static Guid LoginPersonID
		{
			get { return loginPersonId; }
			set { loginPersonId = value; }
		}

		internal static EPersonStatus PersonStatus
		{
			get { return personStatus; }
			set { personStatus = value; }
		}

		internal static PersonGroupList PersonGroupList
		{
			get { return personGroups; }
			set { personGroups = value; }
		}

		internal static HistoryChatList HistoryChatList
		{
			get { return historyChats; }
			set { historyChats = value; }
		}

		/// <summary>
		/// Returns an empty string rather than null while no login person has been set.
		/// </summary>
		internal static string GetLoginName()
		{
			if (loginPerson != null)
			{
				return loginPerson.LoginName;
			}
			return string.Empty;
		}

		internal static Guid GetSessionId()
		{
			return sessionId;
		}

		internal static void SetSessionId(Guid value)
		{
			sessionId = value;
		}

		internal static BuddyCategoryList GetBuddyCategories()
		{
			return buddyCategories;
		}

		internal static void SetBuddyCategories(BuddyCategoryList value)
		{
			buddyCategories = value;
		}

		internal static EmployeeList GetEmployees()
		{
			return employees;
		}

		internal static void SetEmployees(EmployeeList value)
		{
			employees = value;
		}

		internal static CustomerList GetCustomers()
		{
			return customers;
		}

		internal static void SetCustomers(CustomerList value)
		{
			customers = value;
		}

		internal static CustomerOfflineList GetOfflineCustomers()
		{
			return offlineCustomers;
		}

		internal static void SetOfflineCustomers(CustomerOfflineList value)
		{
			offlineCustomers = value;
		}

		internal static StrangeList GetStrangeList()
		{
			return strangeList;
		}

		internal static void SetStrangeList(StrangeList value)
		{
			strangeList = value;
		}

		internal static CompanyItem GetCompany()
		{
			return company;
		}

		internal static void SetCompany(CompanyItem value)
		{
			company = value;
		}

		internal static PersonItem GetLoginPerson()
		{
			return loginPerson;
		}

		internal static void SetLoginPerson(PersonItem value)
		{
			loginPerson = value;
		}

		internal static EmployeeItem GetLoginEmployee()
		{
			return loginEmployee;
		}

		internal static void SetLoginEmployee(EmployeeItem value)
		{
			loginEmployee = value;
		}

		internal static List<ContentControl> GetOpenControls()
		{
			return openControls;
		}

		internal static List<WinVisitorCard> GetVisitorCards()
		{
			return visitorCards;
		}

		internal static List<WinBlack> GetBlackWindows()
		{
			return blackWindows;
		}

		internal static List<WinWebBrowser> GetWebBrowserWindows()
		{
			return webBrowsers;
		}

		internal static string GetLocalIpAddress()
		{
			return localIpAddress;
		}

		internal static string GetSubnetMask()
		{
			return subnetMask;
		}

		internal static string GetDefaultGateway()
		{
			return defaultGateway;
		}

		internal static string GetAdapterId()
		{
			return adapterId;
		}

		internal static NetworkInterface GetNetworkInterface()
		{
			return networkInterface;
		}

		internal static bool GetIsConnected()
		{
			return isConnected;
		}

		internal static void SetIsConnected(bool value)
		{
			isConnected = value;
		}

		/// <summary>
		/// Binds the window's Topmost one-way to a property of the main window, so the window
		/// follows later changes on the main window. The property path comes from StringLookup.
		/// </summary>
		internal static void BindTopmostToMainWindow(Window window)
		{
			Binding binding = new Binding(StringLookup.DecodeStringAt(142652));
			binding.Source = Application.Current.MainWindow;
			binding.Mode = BindingMode.OneWay;
			window.SetBinding(Window.TopmostProperty, binding);
		}

		/// <summary>
		/// Finds the adapter used to reach the configured server address and copies its IP, mask,
		/// gateway and id into the static fields.
		/// </summary>
		internal static void LoadNetworkInfo()
		{
			NetworkHelper.NetworkAdapter adapter = NetworkHelper.GetNetworkAdapterByIPAddress(ConstantDefine.SERVER_ADDRESS);
			// With no matching adapter, all four strings stay empty and networkInterface stays
			// null; callers must allow for both.
			if (adapter == null)
			{
				return;
			}
			localIpAddress = adapter.IPAddress;
			subnetMask = adapter.SubNetMask;
			defaultGateway = adapter.DefaultGateway;
			adapterId = adapter.Id;
			NetworkInterface[] interfaces = NetworkInterface.GetAllNetworkInterfaces();
			if (interfaces != null && interfaces.Length > 0)
			{
				foreach (NetworkInterface item in interfaces)
				{
					// Links the adapter to its NetworkInterface by id, keeping the first match; if
					// no id matches, networkInterface keeps its previous value.
					if (item.Id == GetAdapterId())
					{
						networkInterface = item;
						return;
					}
				}
			}
		}

		/// <summary>
		/// Points the data layer at a per-user database file, copying the embedded database
		/// resource to disk on first use. Must run before database access; an empty login name
		/// returns without changing the connection string.
		/// </summary>
		internal static void InitDatabase(string loginName)
		{
			if (string.IsNullOrEmpty(loginName))
			{
				return;
			}
			// The folder sits under the user's Documents folder, with the login name as the last
			// path segment, so each account gets its own database.
			string folder = IOHelper.CombinePath(new string[]
			{
				Environment.GetFolderPath(Environment.SpecialFolder.Personal),
				StringLookup.DecodeStringAt(142670),
				StringLookup.DecodeStringAt(142680),
				loginName
			});
			string dbPath = IOHelper.CombinePath(new string[] { folder, StringLookup.DecodeStringAt(142694) });
			// An existing file is never overwritten, so local data survives later logins.
			if (!IOHelper.IsExistFilePath(dbPath))
			{
				IOHelper.WriteBuffToFile(ALVEVAN.DB.Resource.db, dbPath);
			}
			DBAccessBLL.ConnectionString = string.Format(ConnectionFormat.sdZ7lQXPmr, dbPath, ConnectionFormat.Upk7QTJncf);
		}

		/// <summary>
		/// Searches online customers first, then offline ones, and returns the first item with the
		/// id, or null.
		/// </summary>
		internal static CustomerItem FindCustomer(Guid id)
		{
			if (customers != null && customers.Count > 0)
			{
				foreach (CustomerItem item in customers)
				{
					if (item.ID == id)
					{
						return item;
					}
				}
			}
			if (offlineCustomers != null && offlineCustomers.Count > 0)
			{
				foreach (CustomerItem item in offlineCustomers)
				{
					if (item.ID == id)
					{
						return item;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Resolves an id to a chat partner by searching buddies in category order, then employees,
		/// person groups, online customers, offline customers, strangers and finally the chat
		/// history. The first match wins, so an id present in two lists resolves to the earlier
		/// one.
		/// </summary>
		internal static IChatItem FindChatItem(Guid id)
		{
			if (GetBuddyCategories() != null && GetBuddyCategories().Count > 0)
			{
				foreach (BuddyCategoryItem category in GetBuddyCategories())
				{
					if (category.BuddyList != null && category.BuddyList.Count > 0)
					{
						foreach (BuddyItem buddy in category.BuddyList)
						{
							if (buddy.ID == id)
							{
								return buddy;
							}
						}
					}
				}
			}
			if (employees != null && employees.Count > 0)
			{
				foreach (EmployeeItem employee in employees)
				{
					if (employee.ID == id)
					{
						return employee;
					}
				}
			}
			if (personGroups != null && personGroups.Count > 0)
			{
				foreach (PersonGroupItem group in personGroups)
				{
					if (group.ID == id)
					{
						return group;
					}
				}
			}
			if (customers != null && customers.Count > 0)
			{
				foreach (CustomerItem customer in customers)
				{
					if (customer.ID == id)
					{
						return customer;
					}
				}
			}
			if (offlineCustomers != null && offlineCustomers.Count > 0)
			{
				foreach (CustomerItem customer in offlineCustomers)
				{
					if (customer.ID == id)
					{
						return customer;
					}
				}
			}
			if (strangeList != null && GetStrangeList().Count > 0)
			{
				foreach (PersonItem person in strangeList)
				{
					if (person.ID == id)
					{
						return person;
					}
				}
			}
			if (historyChats != null && historyChats.Count > 0)
			{
				foreach (IChatItem chat in historyChats)
				{
					if (chat.ID == id)
					{
						return chat;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Moves a chat partner to the front of the history, adding it if absent. Ids that
		/// FindChatItem cannot resolve are ignored.
		/// </summary>
		internal static void AddToChatHistory(Guid id)
		{
			IChatItem item = FindChatItem(id);
			if (item == null)
			{
				return;
			}
			if (!HistoryChatList.Contains(id))
			{
				// The last entry is dropped only when the count is already above 300, so the list
				// settles at 301: at 301 one is removed and one inserted; at 300 the insert simply
				// makes 301.
				if (HistoryChatList.Count > 300)
				{
					HistoryChatList.RemoveAt(HistoryChatList.Count - 1);
				}
				HistoryChatList.Insert(0, item);
			}
			else
			{
				// An entry already present is bubbled to index 0 by adjacent moves, for example
				// index 3 moves to 2, 1, then 0, and the order of the other entries is kept. An
				// IndexOf of 0 or -1 skips the loop.
				int index = HistoryChatList.IndexOf(item);
				for (int i = index; i > 0; i--)
				{
					HistoryChatList.Move(i, i - 1);
				}
			}
			// Customers are also passed on to CustomerContext after every history update, whether
			// newly added or moved.
			CustomerItem customer = item as CustomerItem;
			if (customer != null)
			{
				CustomerContext.eKljs5jA6k(customer);
			}
		}

		/// <summary>
		/// Matches the exact runtime type, not derived types, and returns the first such control in
		/// the list.
		/// </summary>
		internal static ContentControl FindOpenControl(Type type)
		{
			foreach (ContentControl control in GetOpenControls())
			{
				if (control.GetType() == type)
				{
					return control;
				}
			}
			return null;
		}

		internal static void RemoveOpenControl(ContentControl control)
		{
			if (GetOpenControls().Contains(control))
			{
				GetOpenControls().Remove(control);
			}
		}

		/// <summary>
		/// Keeps one window per type: an open one is restored and activated, otherwise a new one is
		/// created with args passed to its constructor. If the found control is not a Window,
		/// nothing is shown or created.
		/// </summary>
		internal static void ShowOrCreateWindow(Type type, params object[] args)
		{
			ContentControl existing = FindOpenControl(type);
			Window window = existing as Window;
			if (window != null)
			{
				if (window.WindowState == WindowState.Minimized)
				{
					window.WindowState = WindowState.Normal;
				}
				if (window.Visibility != Visibility.Visible)
				{
					window.Visibility = Visibility.Visible;
				}
				if (!window.IsActive)
				{
					window.Activate();
				}
			}
			// New windows are added to openControls, so they count as open until RemoveOpenControl
			// takes them out; until then another call only brings back the same window.
			if (existing == null)
			{
				Window created = Activator.CreateInstance(type, args) as Window;
				if (created != null)
				{
					BindTopmostToMainWindow(created);
					created.Show();
					created.Activate();
					GetOpenControls().Add(created);
				}
			}
		}

		/// <summary>
		/// Like ShowOrCreateWindow, but a new window is shown modally and blocks until closed. It
		/// is not added to openControls.
		/// </summary>
		internal static void ShowDialogWindow(Type type, Window owner, Action onAccepted, Action onCancelled, params object[] args)
		{
			ContentControl existing = FindOpenControl(type);
			Window window = existing as Window;
			if (window != null)
			{
				if (window.WindowState == WindowState.Minimized)
				{
					window.WindowState = WindowState.Normal;
				}
				if (!window.IsActive)
				{
					window.Activate();
				}
			}
			if (existing == null)
			{
				Window dialog = Activator.CreateInstance(type, args) as Window;
				if (dialog != null)
				{
					if (owner != null)
					{
						dialog.Owner = owner;
						dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
						dialog.ShowInTaskbar = false;
					}
					// Only an explicit true result runs onAccepted; false or null, such as closing
					// without setting DialogResult, runs onCancelled.
					bool? result = dialog.ShowDialog();
					if (result.HasValue && result.Value)
					{
						if (onAccepted != null)
						{
							onAccepted();
						}
					}
					else if (onCancelled != null)
					{
						onCancelled();
					}
				}
			}
		}

		internal static WinVisitorCard FindVisitorCard(Guid customerId)
		{
			foreach (WinVisitorCard card in GetVisitorCards())
			{
				if (card.CustomerId == customerId)
				{
					return card;
				}
			}
			return null;
		}

		/// <summary>
		/// Activates the owner before removing the card, so focus goes back to the window that
		/// opened it.
		/// </summary>
		internal static void RemoveVisitorCard(WinVisitorCard card)
		{
			if (GetVisitorCards().Contains(card))
			{
				if (card.Owner != null && !card.Owner.IsActive)
				{
					card.Owner.Activate();
				}
				GetVisitorCards().Remove(card);
			}
		}

		/// <summary>
		/// Keeps one visitor card per customer id; the type must have a constructor taking the
		/// CustomerItem. A null customer throws at the id lookup.
		/// </summary>
		internal static void ShowVisitorCard(Type type, CustomerItem customer, Window owner)
		{
			WinVisitorCard card = FindVisitorCard(customer.ID);
			if (card == null)
			{
				card = Activator.CreateInstance(type, new object[] { customer }) as WinVisitorCard;
				if (card != null)
				{
					BindTopmostToMainWindow(card);
					PlaceWindow(card, owner);
					card.Show();
					if (!card.IsActive)
					{
						card.Activate();
					}
					GetVisitorCards().Add(card);
				}
			}
			else
			{
				RestoreWindow(card);
			}
		}

		internal static WinBlack FindBlackWindow(Guid customerId)
		{
			foreach (WinBlack window in GetBlackWindows())
			{
				if (window.CustomerId == customerId)
				{
					return window;
				}
			}
			return null;
		}

		internal static void RemoveBlackWindow(WinBlack window)
		{
			if (GetBlackWindows().Contains(window))
			{
				if (window.Owner != null && !window.Owner.IsActive)
				{
					window.Owner.Activate();
				}
				GetBlackWindows().Remove(window);
			}
		}

		/// <summary>
		/// Keeps one blacklist-style WinBlack window per customer id; the type must have a
		/// constructor taking the name and the customer id.
		/// </summary>
		internal static void ShowBlackWindow(Type type, string name, Guid customerId, Window owner)
		{
			WinBlack window = FindBlackWindow(customerId);
			if (window == null)
			{
				window = Activator.CreateInstance(type, new object[] { name, customerId }) as WinBlack;
				if (window != null)
				{
					BindTopmostToMainWindow(window);
					PlaceWindow(window, owner);
					window.Show();
					if (!window.IsActive)
					{
						window.Activate();
					}
					GetBlackWindows().Add(window);
				}
			}
			else
			{
				RestoreWindow(window);
			}
		}

		/// <summary>
		/// Web browser windows are keyed by exact, case-sensitive URL string, so two spellings of
		/// one address open two windows.
		/// </summary>
		internal static WinWebBrowser FindWebBrowser(string url)
		{
			foreach (WinWebBrowser browser in GetWebBrowserWindows())
			{
				if (browser.Url == url)
				{
					return browser;
				}
			}
			return null;
		}

		internal static void RemoveWebBrowser(WinWebBrowser browser)
		{
			if (GetWebBrowserWindows().Contains(browser))
			{
				if (browser.Owner != null && !browser.Owner.IsActive)
				{
					browser.Owner.Activate();
				}
				GetWebBrowserWindows().Remove(browser);
			}
		}

		internal static void ShowWebBrowser(Type type, string url, Window owner)
		{
			WinWebBrowser browser = FindWebBrowser(url);
			if (browser == null)
			{
				browser = Activator.CreateInstance(type, new object[] { url }) as WinWebBrowser;
				if (browser != null)
				{
					BindTopmostToMainWindow(browser);
					PlaceWindow(browser, owner);
					browser.Show();
					if (!browser.IsActive)
					{
						browser.Activate();
					}
					GetWebBrowserWindows().Add(browser);
				}
			}
			else
			{
				RestoreWindow(browser);
			}
		}

		/// <summary>
		/// With an owner the window is centred on it and kept out of the taskbar; without one it is
		/// centred on the screen.
		/// </summary>
		private static void PlaceWindow(Window window, Window owner)
		{
			if (owner != null)
			{
				window.Owner = owner;
				window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
				window.ShowInTaskbar = false;
			}
			else
			{
				window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			}
		}

		/// <summary>
		/// Un-minimises, shows and activates an existing window, changing only what is not already
		/// in the wanted state.
		/// </summary>
		private static void RestoreWindow(Window window)
		{
			if (window.WindowState == WindowState.Minimized)
			{
				window.WindowState = WindowState.Normal;
			}
			if (window.Visibility != Visibility.Visible)
			{
				window.Visibility = Visibility.Visible;
			}
			if (!window.IsActive)
			{
				window.Activate();
			}
		}

		/// <summary>
		/// Returns the ids of every known person not marked Offline, leaving out the signed-in
		/// person.
		/// </summary>
		internal static List<Guid> GetOnlinePersonIds()
		{
			return Enumerable.ToList<Guid>(Enumerable.Select<PersonItem, Guid>(Enumerable.Where<PersonItem>(PersonRepository.GetAllPersons(), (PersonItem e) => e.Status != EPersonStatus.Offline && e.ID != LoginPersonID), (PersonItem e) => e.ID));
		}

		internal static void CloseDatabaseConnection()
		{
			DBAccessBLL.ConnectionClose();
		}

		internal static void OpenHomePage()
		{
			ProcessHelper.OpenUrl(StringLookup.DecodeStringAt(142710));
		}

		internal static void OpenProfilePage()
		{
			ProcessHelper.OpenUrl(string.Format(StringLookup.DecodeStringAt(142754), HttpUtility.UrlParamEncode(LoginPersonID)));
		}

		internal static void OpenPersonalPage()
		{
			ProcessHelper.OpenUrl(string.Format(StringLookup.DecodeStringAt(142848), HttpUtility.UrlParamEncode(LoginPersonID)));
		}

		internal static void OpenHelpPage()
		{
			ProcessHelper.OpenUrl(StringLookup.DecodeStringAt(142940));
		}

		internal static void OpenMessagesPage()
		{
			ProcessHelper.OpenUrl(string.Format(StringLookup.DecodeStringAt(142994), HttpUtility.UrlParamEncode(LoginPersonID)));
		}

		internal static void OpenLeaveMessagePage()
		{
			// When the license check fails, the call does nothing and shows no message.
			if (LicenseChecker.IsLicensed())
			{
				ProcessHelper.OpenUrl(string.Format(ConstantDefine.LEAVE_MSG_URL, HttpUtility.UrlParamEncode(LoginPersonID)));
			}
		}

		internal static void OpenCompanySite()
		{
			if (LicenseChecker.IsLicensed())
			{
				ProcessHelper.OpenUrl(ConstantDefine.COMPANY_URL);
			}
		}

		internal static void OpenChatPage()
		{
			ProcessHelper.OpenUrl(string.Format(StringLookup.DecodeStringAt(143088), HttpUtility.UrlParamEncode(GetSessionId()), HttpUtility.UrlParamEncode(LoginPersonID)));
		}

		internal static void OpenManagementPage()
		{
			// Needs both a license and a signed-in employee; either missing returns quietly, while
			// a missing permission shows a message.
			if (!LicenseChecker.IsLicensed() || GetLoginEmployee() == null)
			{
				return;
			}
			// Permission 1 in the employee's limit list grants the management page; see HasLimit
			// for how an empty or unreadable list is treated.
			if (!HasLimit(GetLoginEmployee().Limit, 1))
			{
				WinMsg.Show(EMessageBoxType.Information, StringLookup.DecodeStringAt(143186), StringLookup.DecodeStringAt(143198), Application.Current.MainWindow);
				return;
			}
			string password = EncryptHelper.Decrypt(SessionProvider.GetCurrentUser().LoginPwd);
			ProcessHelper.OpenUrl(string.Format(StringLookup.DecodeStringAt(143228), HttpUtility.UrlParamEncode(LoginPersonID), HttpUtility.UrlParamEncode(GetSessionId()), HttpUtility.UrlParamEncode(password)));
		}

		internal static void OpenStatisticsPage()
		{
			if (!LicenseChecker.IsLicensed() || GetLoginEmployee() == null)
			{
				return;
			}
			if (!HasLimit(GetLoginEmployee().Limit, 2))
			{
				WinMsg.Show(EMessageBoxType.Information, StringLookup.DecodeStringAt(143334), StringLookup.DecodeStringAt(143346), Application.Current.MainWindow);
				return;
			}
			// Permission 2 grants statistics. The company name is hex-converted and then
			// URL-encoded, so a company must have been set before this call.
			ProcessHelper.OpenUrl(string.Format(StringLookup.DecodeStringAt(143378), HttpUtility.UrlParamEncode(GetSessionId()), HttpUtility.UrlEncode(UtilHelper.ConvertHex(GetCompany().Name))));
		}

		/// <summary>
		/// Reads limit as a JSON array of ints and reports whether value is in it. Example: "[1,3]"
		/// gives true for 1 and false for 2.
		/// </summary>
		private static bool HasLimit(string limit, int value)
		{
			// A blank limit string places no restriction, so every permission is granted.
			if (string.IsNullOrWhiteSpace(limit))
			{
				return true;
			}
			int[] limits = null;
			try
			{
				limits = JsonHelper.ConvertStrToJson<int[]>(limit);
			}
			catch
			{
				// Unparsable text is treated like a null array and also grants the permission.
				limits = null;
			}
			return limits == null || limits.Contains(value);
		}

		internal static void OpenChatMessageUrl(Guid id)
		{
			// Guid.Empty is skipped, so no URL is opened for an unset id.
			if (id != Guid.Empty)
			{
				ProcessHelper.OpenUrl(string.Format(ConstantDefine.CHAT_MSG_URL, HttpUtility.UrlParamEncode(id)));
			}
		}

		internal static void OpenEmployeeMessageUrl()
		{
			ProcessHelper.OpenUrl(string.Format(ConstantDefine.EMP_MSG_URL, HttpUtility.UrlParamEncode(LoginPersonID)));
		}

		internal static void OpenLoginAuthPage()
		{
			if (LicenseChecker.IsLicensed() && GetLoginEmployee() != null)
			{
				string password = EncryptHelper.Decrypt(SessionProvider.GetCurrentUser().LoginPwd);
				ProcessHelper.OpenUrl(string.Format(StringLookup.DecodeStringAt(143488), HttpUtility.UrlParamEncode(LoginPersonID), HttpUtility.UrlParamEncode(GetSessionId()), HttpUtility.UrlParamEncode(password)));
			}
		}

		private const string databaseFileName = "db.dat";

		private static Guid loginPersonId = Guid.Empty;

		private static Guid sessionId = Guid.Empty;

		private static EPersonStatus personStatus = EPersonStatus.Offline;

		/// <summary>
		/// The lists start empty rather than null, but the setters accept any value, so the lookups
		/// above still check for null.
		/// </summary>
		private static StrangeList strangeList = new StrangeList();

		private static BuddyCategoryList buddyCategories = new BuddyCategoryList();

		private static PersonGroupList personGroups = new PersonGroupList();

		private static EmployeeList employees = new EmployeeList();

		private static CustomerList customers = new CustomerList();

		private static CustomerOfflineList offlineCustomers = new CustomerOfflineList();

		private static HistoryChatList historyChats = new HistoryChatList();

		private static CompanyItem company = null;

		private static PersonItem loginPerson = null;

		private static EmployeeItem loginEmployee = null;

		/// <summary>
		/// The four window lists are plain lists shared by the window helpers, so they are meant
		/// for use from the UI thread only.
		/// </summary>
		private static List<ContentControl> openControls = new List<ContentControl>();

		private static List<WinVisitorCard> visitorCards = new List<WinVisitorCard>();

		private static List<WinBlack> blackWindows = new List<WinBlack>();

		private static List<WinWebBrowser> webBrowsers = new List<WinWebBrowser>();

		private static bool isConnected = false;

		private static string localIpAddress = string.Empty;

		private static string subnetMask = string.Empty;

		private static string defaultGateway = string.Empty;

		private static string adapterId = string.Empty;

		private static NetworkInterface networkInterface = null;

		internal static bool isSoundMuted;

		internal static bool isPopupSuppressed;

		internal static AutoEventHelper eventRelay = null;
	}
}
