/*
 * Main deck screen listing top-level services, those without a Bundle, below a centred header with
 * a status feeder. activate fills the list from the controller's ServicesCopy and registers
 * status, service and event listeners; dispose removes them. receiveStatusUpdate drives the first
 * start: on the first FIRST_START_BUSY status it overlays a positioning prompt, blocks the
 * delivering thread until the user answers, stores the answer, and shows splash screens with a
 * Cancel item and a disabled menu until NOT_BUSY arrives. It also sets the main thread's priority,
 * keeps the Activate item in step with activation, and offers an available update once.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using com.evrerio.me.client_modules.shared;
using com.evrerio.me.client_modules.shared.gui;
using Evrerio_DOTNET_WM.wm.com.evrerio.trax.client.dotnet.wm;
using UI = RensaRix.UI;
using Frames = Evrerio.Frames;
using Properties = Evrerio.Properties;
using com.evrerio.trax.client.dotnet.storage;
using System.Threading;

namespace RensaRix {
    class MainDecViewable : ViewableContainer, IServiceListener, IEventListener, IPluginStatusListener {

		private ServiceDecViewable serviceDec = null;
		private UI.StatusFeeder statusFeeder = null;
		private ImageViewable header = null;
		private UI.ViewableMenuItem quit = null;
		private UI.ViewableMenuItem edit = null;
		private UI.ViewableMenuItem register = null;
		private Evrerio.Frames.SwitchPosMethodMenu positioning = null;
		private UI.ViewableMenuItem help = null;
		/// <summary>
		/// Holds the thread that built the screen, so that status callbacks can change that
		/// thread's priority.
		/// </summary>
		private Thread mainThread = null;
		/// <summary>
		/// Becomes true when the first-start prompt is shown; later busy and idle statuses are
		/// routed to the splash screen only after that.
		/// </summary>
		private bool firstStart = false;
        /// <summary>
        /// Created for each first-start prompt. msgScreen_RESULT_TRIGGERED sets it to release the
        /// status thread blocked in receiveStatusUpdate.
        /// </summary>
        private AutoResetEvent waitWlanAccept;
		/// <summary>
		/// Starts at 0 and is switched to 1 by Interlocked.Exchange, so only the first caller to
		/// see an available update shows the question.
		/// </summary>
		private int updateAsked = 0;
		


		public MainDecViewable() {

			mainThread = Thread.CurrentThread;
						
			ClearBackground = true;
						
			serviceDec = new ServiceDecViewable(this, true);
			

			header = new ImageViewable(Evrerio.UI.LoadedResources.BMP_HEADER, true);
			header.Size = UI.Sizes.HEADER_DEFAULT_SIZE;
            serviceDec.Location = new Point(0, header.Size.Height);
			statusFeeder = new UI.StatusFeeder();
			statusFeeder.Location = new Point(0, (int)((header.Size.Height - statusFeeder.MaxSize.Height) / 2.0f));

			Items.Add(serviceDec);
			Items.Add(header);
			Items.Add(statusFeeder);

			UI.ViewableMenuItem add = new UI.ViewableMenuItem();
			add.Title = StringProvider.instance().getString(IStringProvider_Fields.STRING_MENU_ADD);
			add.MENU_TRIGGERED += new UI.MENU_TRIGGERED_HANDLER(add_MENU_TRIGGERED);
			
			UI.ViewableMenu right = new UI.ViewableMenu();
			right.Title = StringProvider.instance().getString(IStringProvider_Fields.STRING_MENU_MENU);

			quit = new UI.ViewableMenuItem();
			quit.Title = StringProvider.instance().getString(IStringProvider_Fields.STRING_MENU_OFF);
			quit.MENU_TRIGGERED += new UI.MENU_TRIGGERED_HANDLER(rightMenu_MENU_TRIGGERED);
			right.Add(quit);

			register = new UI.ViewableMenuItem();
			register.Title = StringProvider.instance().getString(IStringProvider_Fields.STRING_MENU_ACTIVATE);
			register.MENU_TRIGGERED += new UI.MENU_TRIGGERED_HANDLER(rightMenu_MENU_TRIGGERED);
			register.Visible = !PushPluginController.instance().CurrentStatus.isActivated();
			right.Add(register);

            // Missing or empty stored data selects 0. msgScreen_RESULT_TRIGGERED writes 1 when the
            // prompt's result is true and 0 otherwise.
            sbyte[] posData = DotNetStorageHandler.Instance.read(StorageAdapter.STORAGE_KEY_USE_POS);
			if(posData != null && posData.Length > 0)	positioning = new Evrerio.Frames.SwitchPosMethodMenu(posData[0]);
			else										positioning = new Evrerio.Frames.SwitchPosMethodMenu(0);
			right.Add(positioning);

			help = new UI.ViewableMenuItem();
			help.Title = StringProvider.instance().getString(IStringProvider_Fields.STRING_MENU_HELP);
			help.MENU_TRIGGERED += new UI.MENU_TRIGGERED_HANDLER(rightMenu_MENU_TRIGGERED);
			right.Add(help);

			edit = new UI.ViewableMenuItem();
			edit.Title = StringProvider.instance().getString(IStringProvider_Fields.STRING_MENU_EDIT);
			edit.MENU_TRIGGERED += new UI.MENU_TRIGGERED_HANDLER(rightMenu_MENU_TRIGGERED);
			right.Add(edit);

			// Add is the last item of the right menu. Its own handler opens the shop's add page
			// rather than the my-services page.
			right.Add(add);
			RightMenu = right;

			// These pictures are set on the shared picture controller. BundleDecViewable takes
			// ServiceLoadingFailedPicture from the same controller as its placeholder icon.
			IPictureController pc = PushPluginController.instance().PictureController;
			pc.LoadingPicture = Evrerio.Properties.Resources.loading;
			pc.LoadingFailedPicture = Evrerio.Properties.Resources.loading_failed;
			pc.ServiceLoadingFailedPicture = Evrerio.Properties.Resources.loading_service;
			
		}
		
		/// <summary>
		/// Keeps only services whose Bundle is null. For example, with A top-level and B inside
		/// bundle A, only A is listed. Unlike the bundle screen, it also refreshes and clears the
		/// wait indicator shown by BundleDecViewable's Back item.
		/// </summary>
		void loadServices() {
			Viewer.stopRefresh();
            
			serviceDec.reset();

			IService[] services = PushPluginController.instance().ServicesCopy;
			ArrayList toAdd = new ArrayList(services.Length);

			for(int i = 0; i < services.Length; i++) {
				IService current = services[i];
				if(current.Bundle == null) 
					toAdd.Add(current);
			}
            serviceDec.AddChannel((IService[])toAdd.ToArray(typeof(IService)));
			
			Viewer.resumeRefresh();
			Viewer.refresh();
			Viewer.hideWait();
		}
		

		/// <summary>
		/// Off hands shutdown to the viewer. Edit, help and register open the same screens as on
		/// the bundle deck, except that edit and help are not tied to a service.
		/// </summary>
		private void rightMenu_MENU_TRIGGERED(UI.ViewableMenuItem item) {
			if(item == quit) {
				Viewer.OnQuit();
			}
            else if(item == edit) {
				string shopUrl = PushPluginController.instance().getShopURLMyServices(null);
				Viewer.Viewable = new Evrerio.Frames.Web.BrowserViewable(this, shopUrl);
			} else if(item == help) {
				PushPluginController.instance().AnalyticsReporter.reportHelpOpened(IAnalyticsReporter_Fields.SCREEN_MAIN_DECK);
				string shopUrl = StringProvider.instance().getURL(IStringProvider_Fields.URL_HELP_OVERVIEW);
				Viewer.Viewable = new Evrerio.Frames.Web.BrowserViewable(this, shopUrl);
			} else if(item == register) {
				Viewer.Viewable = new Evrerio.Frames.Web.RegisterSelectorViewable(this);
				Viewer.refresh();
			}
		}

		private void add_MENU_TRIGGERED(UI.ViewableMenuItem item) {
			string shopUrl = PushPluginController.instance().getShopURLAdd(null);
			Viewer.Viewable = new Evrerio.Frames.Web.BrowserViewable(this, shopUrl);
		}

		// Viewable
		public override void activate() {
			Viewer.stopRefresh();
			base.activate();

            loadServices();
            
            // The status listener is added after the list is filled, so first-start handling finds
            // the list already sized and placed for the prompt overlay.
            PushPluginController.instance().addPluginStatusListener(this);
            PushPluginController.instance().addServiceListener(this);
			PushPluginController.instance().addEventListener(this, null);
			
			Viewer.resumeRefresh();
			Viewer.refresh();
		}
		

		// Viewable
		public override void dispose() {
			PushPluginController.instance().removePluginStatusListener(this);
            PushPluginController.instance().removeServiceListener(this);
			PushPluginController.instance().removeEventListener(this);
			base.dispose();
		}

		public void handleNewService(IService newService) {
			// we don't display child services
			if(newService.Bundle != null) return;
			serviceDec.AddChannel(new IService[] { newService });
		}

		public void handleServiceChanged(IService changedService) {
			// we don't display child services
			if(changedService.Bundle != null) return;
			Viewer.refresh();
		}

		public void handleServiceDeleted(IService deletedService) {
			// we don't display child services
			if(deletedService.Bundle != null) return;
			serviceDec.RemoveChannel(deletedService);
		}

		public void handleBulkEventChange(IService inService, 
                                          IPushEvent[] removedEvents, 
                                          IPushEvent[] newEvents) {
			// we don't display child services
			if(inService.Bundle != null) return;
			serviceDec.EventsUpdated(inService);
		}


		/// <summary>
		/// Changes to a single event do not update the list.
		/// </summary>
		public void handleEventChanged(IPushEvent changedEvent, IService inService) {
		}

		public void handleEventRemoved(IPushEvent removed, IService inService) {
			// we don't display child services
			if(inService.Bundle != null) return;
			serviceDec.EventsUpdated(inService);
		}

		public void handleNewEvent(IPushEvent newEvent, IService inService) {
			// we don't display child services
			if(inService.Bundle != null) return;
			serviceDec.EventsUpdated(inService);
		}

		// a ViewController needs to know its location to set the frame for dialogs
		public override Point Location {
			get { return base.Location;	}
			set {
				// Keeps the list directly under the header at the new X.
				serviceDec.Location = new Point(value.X, header.Size.Height);
				base.Location = value;
			}
		}

		// Viewable
		public override Size Size {
			get { return base.Size; }
			set{
				base.Size = value;
				header.Location = new Point((int)Math.Ceiling((value.Width - header.Size.Width) / 2.0f), 0);
				// The list fills everything under the header; for example, a 320 px screen with a
				// 40 px header leaves 280 px.
				serviceDec.Size = new Size(value.Width, value.Height - header.Size.Height);
			}
		}

        public void receiveStatusUpdate(IPluginStatus newStatus) {
			// Runs only for the first FIRST_START_BUSY status; firstStart stops later ones from
			// showing the prompt again.
			if(newStatus.BusyState == IPluginStatus_Fields.FIRST_START_BUSY && !firstStart) {

				firstStart = true;

				// The main thread runs at Normal during first start and is raised to AboveNormal
				// once a NOT_BUSY status arrives.
				if(mainThread.Priority != ThreadPriority.Normal) {
					mainThread.Priority = ThreadPriority.Normal;
				}

				Evrerio.Frames.MessageScreen ms = new Evrerio.Frames.MessageScreen(StringProvider.instance().getString(IStringProvider_Fields.STRING_WLAN_POS_DESC),
					StringProvider.instance().getString(IStringProvider_Fields.STRING_BUTTON_GPS_ONLY),
					StringProvider.instance().getString(IStringProvider_Fields.STRING_BUTTON_WLAN_ACCEPT));
				
				// The prompt covers exactly the list area and leaves the header visible.
				ms.Location = serviceDec.Location;
				ms.Size = serviceDec.Size;

                waitWlanAccept = new AutoResetEvent(false);
               
                ms.RESULT_TRIGGERED += new Evrerio.Frames.MessageScreen.ResultEvent(msgScreen_RESULT_TRIGGERED);

				Items.Add(ms);
				// Saves the deck's own right menu so it can be restored after the prompt has
				// replaced both soft keys.
				UI.ViewableMenuItem rm = RightMenu;
				RightMenu = ms.RightMenu;
				
				LeftMenu = ms.LeftMenu;
				
				Viewer.rebuildMenu();
				
                // Blocks the thread that delivered this status until msgScreen_RESULT_TRIGGERED
                // signals. The prompt's menus installed above are what let the user answer.
                waitWlanAccept.WaitOne();

                Items.Remove(ms);
                
                // Reads back the byte msgScreen_RESULT_TRIGGERED stored just before signalling, so
                // element 0 exists.
                positioning.setPosMethod(PushPluginController.instance().StorageHandler.read(StorageAdapter.STORAGE_KEY_USE_POS)[0]);
                // While first start continues, the left key is Cancel, which shuts the program
                // down, and the restored right menu is disabled.
                LeftMenu = new UI.ViewableMenuItem();
                LeftMenu.Title = StringProvider.instance().getString(IStringProvider_Fields.STRING_CANCEL);
                LeftMenu.MENU_TRIGGERED += new UI.MENU_TRIGGERED_HANDLER(LeftMenu_MENU_TRIGGERED);
                RightMenu = rm;
                RightMenu.Enabled = false;

				Viewer.rebuildMenu();
				Viewer.showSplashScreen(newStatus.getBusyString());
				
			} else if(newStatus.BusyState != IPluginStatus_Fields.NOT_BUSY && firstStart) {
				// Later busy statuses only update the splash text.
				Viewer.showSplashScreen(newStatus.getBusyString());
			} else if(newStatus.BusyState == IPluginStatus_Fields.NOT_BUSY && firstStart
				&& LeftMenu != null) {
				// The LeftMenu != null test lets this cleanup run once: it drops Cancel,
				// re-enables the menu and hides the splash.
				LeftMenu = null;
				RightMenu.Enabled = true;
				Viewer.rebuildMenu();
				Viewer.hideSplashScreen();
			}

			if(newStatus.BusyState == IPluginStatus_Fields.NOT_BUSY 
				&& mainThread.Priority != ThreadPriority.AboveNormal) {
				mainThread.Priority = ThreadPriority.AboveNormal;
			}

			// Changes the Activate item and rebuilds the menu only when its visibility differs
			// from the new activation state.
			if(!newStatus.isActivated() != register.Visible) {
				register.Visible = !newStatus.isActivated();
				Viewer.rebuildMenu();
			}
			
			// Asked once by this deck: every status thread comes here, and each would ask again.
			if(newStatus.isUpdateAvailable() && Interlocked.Exchange(ref updateAsked, 1) == 0 && MessageBox.Show(
				StringProvider.instance().getString(IStringProvider_Fields.STRING_MESSAGE_UPDATE_AVAILABLE),
				"",  MessageBoxButtons.YesNo, 
				MessageBoxIcon.Asterisk,
				MessageBoxDefaultButton.Button1) == DialogResult.Yes) {
				
				// Opens the update URL in the browser and then shuts this client down as Off does, on
				// the UI thread: the shutdown waits for a status this thread may have to deliver, so
				// this deck stops taking statuses (the splash screen would wait for the UI thread).
				Native.CreateProcess("iexplore", PushPluginController.instance().UpdateURL, IntPtr.Zero, IntPtr.Zero, false, 0, 
					IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
				// Removing the listener first keeps further statuses away from this screen while
				// the quit is queued.
				PushPluginController.instance().removePluginStatusListener(this);
				((FormsViewer)Viewer).Control.BeginInvoke(new VOID_HANDLER(Viewer.OnQuit));
			}
        }

        private void msgScreen_RESULT_TRIGGERED(bool result) {
            // True selects the GPS-only positioning priorities and false selects all methods. The
            // choice is stored as 1 or 0 under the same key the constructor reads, and the event
            // is set last so the waiting thread finds it stored.
            if (result) DefaultOptions.POSITIONING_PRIORITIES_NON_SLEEPING = com.evrerio.me.client_modules.shared.DefaultOptions.POSITIONING_PRIORITIES_GPS_ONLY;
            else        DefaultOptions.POSITIONING_PRIORITIES_NON_SLEEPING = com.evrerio.me.client_modules.shared.DefaultOptions.POSITIONING_PRIORITIES_ALL;

            PushPluginController.instance().StorageHandler.store(StorageAdapter.STORAGE_KEY_USE_POS, new sbyte[] { result ? (sbyte)1 : (sbyte)0});
            waitWlanAccept.Set();
        }

        private void LeftMenu_MENU_TRIGGERED(UI.ViewableMenuItem item) {
            // Cancel during first start ends the program rather than returning to the deck.
            Program.shutdown();
        }	
    }
}
