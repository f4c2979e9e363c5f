/*
 * Gives typed access to the bitmaps embedded in this assembly under the base name
 * Evrerio.Properties.Resources. Each property passes its own name as the key to get, which asks
 * the one shared ResourceManager and casts the result to Bitmap. A property name and its resource
 * key must therefore match character for character. Callers that want a single shared copy keep it
 * themselves, as LoadedResources does for header.
 */
using System.Drawing;
using System.Resources;

namespace Evrerio.Properties
{
    /// <summary>
    /// The bitmaps of Properties/Resources.resx. Like a designer-made resource class, every read
    /// gives a new Bitmap.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Built once by the static initializer and shared by every property. If no resource set
        /// with this base name is embedded in the assembly, GetObject throws
        /// MissingManifestResourceException.
        /// </summary>
        private static readonly ResourceManager resourceManager = new ResourceManager("Evrerio.Properties.Resources", typeof(Resources).Assembly);

        private static Bitmap get(string name)
        {
            // GetObject looks the name up for the current UI culture and falls back to the neutral
            // resources. An unknown name gives null, which passes through the cast, so the
            // property returns null. An entry that is not a Bitmap makes the cast throw
            // InvalidCastException.
            return (Bitmap)resourceManager.GetObject(name);
        }

        internal static Bitmap aq_action_indicator_web { get { return get("aq_action_indicator_web"); } }
        internal static Bitmap aq_action_indicator_map { get { return get("aq_action_indicator_map"); } }
        /// <summary>
        /// The key repeats the property name exactly, including the trailing underscore. Renaming
        /// either the property or the key alone makes the property return null.
        /// </summary>
        internal static Bitmap aq_action_indicator_call_ { get { return get("aq_action_indicator_call_"); } }
        internal static Bitmap aq_action_indicator_mail { get { return get("aq_action_indicator_mail"); } }
        internal static Bitmap aq_action_indicator_chat { get { return get("aq_action_indicator_chat"); } }
        internal static Bitmap aq_action_indicator_chat_active { get { return get("aq_action_indicator_chat_active"); } }
        internal static Bitmap loading { get { return get("loading"); } }
        internal static Bitmap loading_failed { get { return get("loading_failed"); } }
        internal static Bitmap loading_service { get { return get("loading_service"); } }
        internal static Bitmap status_not_positioned { get { return get("status_not_positioned"); } }
        internal static Bitmap status_synching { get { return get("status_synching"); } }
        internal static Bitmap status_connecting { get { return get("status_connecting"); } }
        internal static Bitmap ratingstar_full { get { return get("ratingstar_full"); } }
        internal static Bitmap ratingstar_half { get { return get("ratingstar_half"); } }
        internal static Bitmap ratingstar_empty { get { return get("ratingstar_empty"); } }
        internal static Bitmap pin_button_pinned { get { return get("pin_button_pinned"); } }
        internal static Bitmap pin_button_unpinned { get { return get("pin_button_unpinned"); } }
        internal static Bitmap arrow_left { get { return get("arrow_left"); } }
        internal static Bitmap arrow_right { get { return get("arrow_right"); } }
        internal static Bitmap arrow_right_pressed { get { return get("arrow_right_pressed"); } }
        internal static Bitmap arrow_left_pressed { get { return get("arrow_left_pressed"); } }
        internal static Bitmap service_number_patch_old_l { get { return get("service_number_patch_old_l"); } }
        internal static Bitmap service_number_patch_old_c { get { return get("service_number_patch_old_c"); } }
        internal static Bitmap service_number_patch_old_r { get { return get("service_number_patch_old_r"); } }
        internal static Bitmap service_number_patch_l { get { return get("service_number_patch_l"); } }
        internal static Bitmap service_number_patch_c { get { return get("service_number_patch_c"); } }
        internal static Bitmap service_number_patch_r { get { return get("service_number_patch_r"); } }
        internal static Bitmap service_read { get { return get("service_read"); } }
        internal static Bitmap service_unread { get { return get("service_unread"); } }
        internal static Bitmap menu_item_l { get { return get("menu_item_l"); } }
        internal static Bitmap menu_item_c { get { return get("menu_item_c"); } }
        internal static Bitmap menu_item_r { get { return get("menu_item_r"); } }
        internal static Bitmap menu_item_selected_l { get { return get("menu_item_selected_l"); } }
        internal static Bitmap menu_item_selected_c { get { return get("menu_item_selected_c"); } }
        internal static Bitmap menu_item_selected_r { get { return get("menu_item_selected_r"); } }
        /// <summary>
        /// LoadedResources reads this once into BMP_HEADER. Screens draw that one copy rather than
        /// calling this property again.
        /// </summary>
        internal static Bitmap header { get { return get("header"); } }
    }
}
