// Namespaces that GUI files import but take no type from. Declaring them empty lets those using
// directives compile.
namespace RensaRix.Accounting { }
namespace RensaRix.DEBUG { }
namespace RensaRix.Properties { }
namespace UserInterface { }
namespace com.evrerio.me.client_modules.irina { }
namespace com.evrerio.me.client_modules.shared.gui.chat { }
namespace com.evrerio.me.client_modules.shared.events { }
namespace com.evrerio.me.shared.location { }
namespace com.evrerio.me.utils.android.java4cs { }
