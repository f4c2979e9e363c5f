/*
 * Shows one bundle service's child services as a deck screen. A centred header carries a status
 * feeder, the bundle's icon and grey name sit centred beneath it, and a ServiceDecViewable list
 * fills the rest of the height. activate fills the list from the bundle's ChildServices and
 * registers picture, service and event listeners, and dispose removes the same three, so the two
 * calls must pair up. Service and event notifications from PushPluginController are forwarded to
 * the list: new services are taken only when their Bundle is this bundle, while deletions and
 * event updates pass through unfiltered.
 */
using System;
using System.Drawing;
using System.Collections;
using com.evrerio.me.client_modules.shared;
using com.evrerio.me.client_modules.shared.gui;
using Evrerio_DOTNET_WM.wm.com.evrerio.trax.client.dotnet.wm;
using UI = RensaRix.UI;
using Frames = Evrerio.Frames;
using Properties = Evrerio.Properties;
using com.evrerio.trax.client.dotnet.storage;

namespace RensaRix {
    class BundleDecViewable : ViewableContainer, IServiceListener, IEventListener, IPictureChangedListener {
		
		private ServiceDecViewable serviceDec = null;
		private ImageViewable header = null;
		private UI.StatusFeeder statusFeeder = null;
		private UI.ViewableMenuItem add = null;
		private UI.ViewableMenuItem edit = null;
		private UI.ViewableMenuItem register = null;
		private UI.ViewableMenuItem help = null;
		private IService service = null;
		private ILoadedPicture loadedPicture = null;
		private ImageViewable parentIcon = null;
		private TextViewable parentTitle = null;
		private Font parentTitleFont = null;
		/// <summary>
		/// Padding is converted from centimetres once, when the class is first used: a 0.1 cm
		/// vertical gap between the header, the icon row and the list, and a 0.01 cm horizontal gap
		/// between the icon and the title.
		/// </summary>
		private static int PARENT_V_PADDING = UI.Sizes.cmToPx(0.1f);
		private static int PARENT_H_PADDING = UI.Sizes.cmToPx(0.01f);

		public BundleDecViewable(IService service) {

			ClearBackground = true;
			this.service = service;
						
			serviceDec = new ServiceDecViewable(this, false);

			header = new ImageViewable(Evrerio.UI.LoadedResources.BMP_HEADER, true);
			header.Size = UI.Sizes.HEADER_DEFAULT_SIZE;

			parentTitle = new TextViewable(service.getName());
			
            // The bundle's icon picture is requested here, but the icon first shows the shared
            // service-loading-failed bitmap; pictureChanged swaps in the real bitmap once loading
            // has finished.
            loadedPicture = PushPluginController.instance().PictureController.getPicture(service.IconUrl);
			Bitmap loadingFailedPicture = PushPluginController.instance().PictureController.ServiceLoadingFailedPicture as Bitmap;
			parentIcon = new ImageViewable(loadingFailedPicture, true);
            // The icon is two thirds of the list's item icon size, truncated to int; for example,
            // 48x48 becomes 32x32 and 50x50 becomes 33x33.
            parentIcon.Size = new Size((int)(UI.Sizes.ICON_ITEM_SIZE.Width / 1.5f), (int)(UI.Sizes.ICON_ITEM_SIZE.Height / 1.5f));
			
			// The font height is derived from the icon height so the title matches the icon row.
			// The title width is measured from the text, so that the Size setter can centre icon
			// and title as one unit.
			parentTitleFont = new Font(FontFamily.GenericSansSerif, 
				TextViewable.FontHeightPixel(parentIcon.Size.Height, FontFamily.GenericSansSerif, FontStyle.Regular),
				FontStyle.Regular);
			parentTitle.Font = parentTitleFont;
			parentTitle.Color = Color.Gray;
			parentTitle.Size = new Size((int)TextViewable.getStingSize(parentTitle.Text, parentTitleFont).Width, parentIcon.Size.Height);
			
			statusFeeder = new UI.StatusFeeder();
			// Vertically centres the feeder in the header; for example, a 40 px header and a 20 px
			// feeder give y = 10.
			statusFeeder.Location = new Point(0, (int)((header.Size.Height - statusFeeder.MaxSize.Height) / 2.0f));

			Items.Add(parentIcon);
			Items.Add(parentTitle);
			Items.Add(serviceDec);
			Items.Add(header);
			Items.Add(statusFeeder);

			LeftMenu = new UI.ViewableMenuItem();
			LeftMenu.Title = StringProvider.instance().getString(IStringProvider_Fields.STRING_MENU_BACK);
			LeftMenu.MENU_TRIGGERED += new UI.MENU_TRIGGERED_HANDLER(LeftMenu_MENU_TRIGGERED);
			
			UI.ViewableMenu right = new UI.ViewableMenu();
			right.Title = StringProvider.instance().getString(IStringProvider_Fields.STRING_MENU_MENU);

			register = new UI.ViewableMenuItem();
			register.Title = StringProvider.instance().getString(IStringProvider_Fields.STRING_MENU_ACTIVATE);
			register.MENU_TRIGGERED += new UI.MENU_TRIGGERED_HANDLER(RightMenu_MENU_TRIGGERED);
			// Activate is shown only while the client is not activated. This screen reads the
			// status once here and does not listen for status updates, so the item keeps this
			// state while the screen is shown.
			register.Visible = !PushPluginController.instance().CurrentStatus.isActivated();
			right.Add(register);

			help = new UI.ViewableMenuItem();
			help.Title = StringProvider.instance().getString(IStringProvider_Fields.STRING_MENU_HELP);
			help.MENU_TRIGGERED += new UI.MENU_TRIGGERED_HANDLER(RightMenu_MENU_TRIGGERED);
			right.Add(help);

			edit = new UI.ViewableMenuItem();
			edit.Title = StringProvider.instance().getString(IStringProvider_Fields.STRING_MENU_EDIT);
			edit.MENU_TRIGGERED += new UI.MENU_TRIGGERED_HANDLER(RightMenu_MENU_TRIGGERED);
			right.Add(edit);

			add = new UI.ViewableMenuItem();
			add.Title = StringProvider.instance().getString(IStringProvider_Fields.STRING_MENU_ADD);
			add.MENU_TRIGGERED += new UI.MENU_TRIGGERED_HANDLER(RightMenu_MENU_TRIGGERED);
			right.Add(add);


			RightMenu = right;
		}
		
		/// <summary>
		/// Refresh is suspended while the list is reset and refilled, then resumed. A null
		/// ChildServices gives an empty array, so AddChannel always receives an array. This method
		/// does not redraw; activate refreshes after it returns.
		/// </summary>
		void loadServices() {
			Viewer.stopRefresh();
			serviceDec.reset();
			
			IService[] services = service.ChildServices;
			ArrayList toAdd = new ArrayList(services != null ? services.Length : 0);
			if(services != null)
			for(int i = 0; i < services.Length; i++) {
				IService child = services[i];
				toAdd.Add(child);
			}
            serviceDec.AddChannel((IService[])toAdd.ToArray(typeof(IService)));
			
			Viewer.resumeRefresh();
			Viewer.hideWait();
		}
		
		/// <summary>
		/// All four right-menu items share this handler and are told apart by reference. Add opens
		/// the shop's my-services page for this bundle, edit the same page with no service, help
		/// reports the screen to analytics and opens the help URL. Each browser receives this
		/// screen as its first argument.
		/// </summary>
		private void RightMenu_MENU_TRIGGERED(UI.ViewableMenuItem item) {
			if(item == add) {
				string shopUrl = PushPluginController.instance().getShopURLMyServices(service);
				Viewer.Viewable = new Evrerio.Frames.Web.BrowserViewable(this, shopUrl);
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
		
		/// <summary>
		/// Shows the wait indicator before building the main deck; MainDecViewable.loadServices
		/// hides it again once its list is filled.
		/// </summary>
		private void LeftMenu_MENU_TRIGGERED(UI.ViewableMenuItem item) {
			Viewer.showWait();
			Viewer.Viewable = new MainDecViewable();
			Viewer.refresh();
		}

		// Viewable
		public override void activate() {
			// Refresh stays off for the whole activation, so the refresh calls inside
			// pictureChanged and loadServices only take effect at the final refresh.
			Viewer.stopRefresh();
			base.activate();

			loadedPicture.addPictureChangedListener(this);
			// Called directly so that an icon which finished loading before the listener was added
			// is shown without waiting for a change notification.
			pictureChanged(loadedPicture);
			
            loadServices();
            
			PushPluginController.instance().addServiceListener(this);
			PushPluginController.instance().addEventListener(this, null);
			
			Viewer.resumeRefresh();
			Viewer.refresh();
		}
		

		// Viewable
		public override void dispose() {
			// Removes exactly the three registrations made in activate.
			PushPluginController.instance().removeServiceListener(this);
			PushPluginController.instance().removeEventListener(this);
			loadedPicture.removePictureChangedListener(this);
			base.dispose();
		}

		public void handleNewService(IService newService) {
			// Top-level services, whose Bundle is null, and children of other bundles are ignored;
			// the bundle is compared by reference.
			if(newService.Bundle == null) return;
			if(newService.Bundle != service) return;
			serviceDec.AddChannel(new IService[] { newService });
		}

		public void handleServiceChanged(IService changedService) {
			Viewer.refresh();
		}

		/// <summary>
		/// Unlike handleNewService, deletions are not filtered by bundle and are passed straight to
		/// the list.
		/// </summary>
		public void handleServiceDeleted(IService deletedService) {
			serviceDec.RemoveChannel(deletedService);
		}

		public void handleBulkEventChange(IService inService, 
                                          IPushEvent[] removedEvents, 
                                          IPushEvent[] newEvents) {
			serviceDec.EventsUpdated(inService);
		}


		/// <summary>
		/// Changes to a single event do not update the list; only new, removed and bulk-changed
		/// events do.
		/// </summary>
		public void handleEventChanged(IPushEvent changedEvent, IService inService) {
		}

		public void handleEventRemoved(IPushEvent removed, IService inService) {
			serviceDec.EventsUpdated(inService);
		}

		public void handleNewEvent(IPushEvent newEvent, IService inService) {
			serviceDec.EventsUpdated(inService);
		}

		// a ViewController needs to know its location to set the frame for dialogs
		public override Point Location {
			get { return base.Location;	}
			set {
				// Places the list at the header's height on the new X; the Size setter later moves
				// it below the icon row.
				serviceDec.Location = new Point(value.X, header.Size.Height);
				base.Location = value;
			}
		}

		// Viewable
		public override Size Size {
			get { return base.Size; }
			set{
				base.Size = value;
				// Centres the icon and title as one block. With width 240, title 100, icon 32 and
				// padding 2, the icon goes to x = (240-100-32-2)/2 = 53 and ends at 85, and the
				// title goes to x = (240-100+32+2)/2 = 87, two pixels further on.
				parentIcon.Location = new Point(
					(int)((Size.Width - parentTitle.Size.Width - parentIcon.Size.Width - PARENT_H_PADDING) / 2.0f),
					header.Size.Height + PARENT_V_PADDING);
				parentTitle.Location = new Point((int)((Size.Width - parentTitle.Size.Width + parentIcon.Size.Width + PARENT_H_PADDING) / 2.0f),
					header.Size.Height + PARENT_V_PADDING);
				
				// The list starts one vertical padding below the icon row and takes all of the
				// remaining height.
				serviceDec.Location = new Point(0, parentIcon.Bounds.Bottom + PARENT_V_PADDING);
				serviceDec.Size = new Size(value.Width, value.Height - parentIcon.Bounds.Bottom - PARENT_V_PADDING);
				
				// Ceiling rounds an odd leftover up; for example, width 240 and a 239 px header
				// put the header at x = 1.
				header.Location = new Point((int)Math.Ceiling((value.Width - header.Size.Width) / 2.0f), 0);
				
			}
		}
	
		public void pictureChanged(ILoadedPicture picture) {
			// Notifications made before loading has finished are ignored. A redraw is requested
			// only while the screen is attached to a viewer.
			if(picture.hasFinishedLoading()) {
				parentIcon.Picture = picture.picture() as Bitmap;
				if(Viewer != null)
					Viewer.refresh();
			}
		}
    }
}
