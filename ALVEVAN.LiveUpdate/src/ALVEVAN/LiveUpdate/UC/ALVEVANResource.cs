/*
 * Hands out the skin bitmaps for the update tool's controls from resources embedded in this
 * assembly. A single ResourceManager is created on first use by the ResourceManager property and
 * is then shared by every image property. Each image property turns a fixed integer into a
 * resource key through Licensing.LicenseGuard.DecodeStringAt, asks the shared manager for that key
 * under the culture held in resourceCulture, and casts the result to Bitmap. Setting Culture
 * before reading images changes the culture used by every later lookup. Leaving it null lets the
 * lookups follow the thread's current UI culture.
 */
namespace ALVEVAN.LiveUpdate.UC {
    /// <summary>
    ///   标记出强类型资源
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ALVEVANResource {
        /// <summary>
        /// Cached manager shared by all properties. It stays null until the ResourceManager getter
        /// first runs and is never reset afterwards.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        /// <summary>
        /// Culture passed to every GetObject call. Its starting value is null, which makes
        /// ResourceManager fall back to the calling thread's CurrentUICulture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        /// <summary>
        /// The class exposes only static members, and this internal constructor has an empty body,
        /// so creating an instance sets nothing up.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ALVEVANResource() {
        }
        /// <summary>
        ///   返回此类使用的缓存的 ResourceManager 实例。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // The manager is created only on the first read, so later reads return the same
                // instance instead of building a new one each time.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must equal the manifest name of the embedded resource in this
                    // assembly. Otherwise every image lookup throws
                    // MissingManifestResourceException when it first runs.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ALVEVAN.LiveUpdate.UC.ALVEVANResource", typeof(ALVEVANResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        /// <summary>
        ///   使用此强类型资源类，为所有资源查找
        ///   重写当前线程的 CurrentUICulture 属性。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            // The value is not checked. The new culture applies from the next image property read,
            // and bitmaps already handed out are unaffected.
            set {
                resourceCulture = value;
            }
        }

        internal static System.Drawing.Bitmap all_btn_Light {
            get {
                // The integer chooses the key that DecodeStringAt returns. Each property passes
                // its own number, and the numbers rise in declaration order (2240, 2270, 2310 and
                // so on), so changing one makes the property look up a different key.
                object obj = ResourceManager.GetObject(global::Licensing.LicenseGuard.DecodeStringAt(2240), resourceCulture);
                // If no resource has the decoded key, GetObject returns null and the cast passes
                // that null to the caller. A resource of a non-Bitmap type instead throws
                // InvalidCastException at this cast.
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap all_btn_White_side {
            get {
                object obj = ResourceManager.GetObject(global::Licensing.LicenseGuard.DecodeStringAt(2270), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap all_inside_bkg {
            get {
                object obj = ResourceManager.GetObject(global::Licensing.LicenseGuard.DecodeStringAt(2310), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// Nothing is cached per image: every read repeats the key decode and the GetObject call,
        /// and only the manager itself is shared between reads.
        /// </summary>
        internal static System.Drawing.Bitmap btn_close_down {
            get {
                object obj = ResourceManager.GetObject(global::Licensing.LicenseGuard.DecodeStringAt(2342), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap btn_close_highlight {
            get {
                object obj = ResourceManager.GetObject(global::Licensing.LicenseGuard.DecodeStringAt(2374), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap btn_close_normal {
            get {
                object obj = ResourceManager.GetObject(global::Licensing.LicenseGuard.DecodeStringAt(2416), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// The generic button states (down, focus, highlight, normal) use their own keys, numbers
        /// 2452 to 2726, separate from the title-bar close, max, mini and restore sets.
        /// </summary>
        internal static System.Drawing.Bitmap btn_down {
            get {
                object obj = ResourceManager.GetObject(global::Licensing.LicenseGuard.DecodeStringAt(2452), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap btn_focus {
            get {
                object obj = ResourceManager.GetObject(global::Licensing.LicenseGuard.DecodeStringAt(2472), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap btn_highlight {
            get {
                object obj = ResourceManager.GetObject(global::Licensing.LicenseGuard.DecodeStringAt(2494), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap btn_max_down {
            get {
                object obj = ResourceManager.GetObject(global::Licensing.LicenseGuard.DecodeStringAt(2524), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap btn_max_highlight {
            get {
                object obj = ResourceManager.GetObject(global::Licensing.LicenseGuard.DecodeStringAt(2552), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap btn_max_normal {
            get {
                object obj = ResourceManager.GetObject(global::Licensing.LicenseGuard.DecodeStringAt(2590), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap btn_mini_down {
            get {
                object obj = ResourceManager.GetObject(global::Licensing.LicenseGuard.DecodeStringAt(2622), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap btn_mini_highlight {
            get {
                object obj = ResourceManager.GetObject(global::Licensing.LicenseGuard.DecodeStringAt(2652), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap btn_mini_normal {
            get {
                object obj = ResourceManager.GetObject(global::Licensing.LicenseGuard.DecodeStringAt(2692), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap btn_normal {
            get {
                object obj = ResourceManager.GetObject(global::Licensing.LicenseGuard.DecodeStringAt(2726), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// Like the close, max and mini groups, restore is split into down, highlight and normal
        /// images, each read with a separate lookup (2750, 2786, 2832).
        /// </summary>
        internal static System.Drawing.Bitmap btn_restore_down {
            get {
                object obj = ResourceManager.GetObject(global::Licensing.LicenseGuard.DecodeStringAt(2750), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap btn_restore_highlight {
            get {
                object obj = ResourceManager.GetObject(global::Licensing.LicenseGuard.DecodeStringAt(2786), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap btn_restore_normal {
            get {
                object obj = ResourceManager.GetObject(global::Licensing.LicenseGuard.DecodeStringAt(2832), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap fringe_bkg {
            get {
                object obj = ResourceManager.GetObject(global::Licensing.LicenseGuard.DecodeStringAt(2872), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap listitem_check {
            get {
                object obj = ResourceManager.GetObject(global::Licensing.LicenseGuard.DecodeStringAt(2896), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// main_tab_background and main_tab_bkg are distinct properties with distinct numbers, 2928
        /// and 2970, so each resolves to its own key even though the names are close.
        /// </summary>
        internal static System.Drawing.Bitmap main_tab_background {
            get {
                object obj = ResourceManager.GetObject(global::Licensing.LicenseGuard.DecodeStringAt(2928), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap main_tab_bkg {
            get {
                object obj = ResourceManager.GetObject(global::Licensing.LicenseGuard.DecodeStringAt(2970), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap main_tab_check {
            get {
                object obj = ResourceManager.GetObject(global::Licensing.LicenseGuard.DecodeStringAt(2998), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap main_tab_highlight {
            get {
                object obj = ResourceManager.GetObject(global::Licensing.LicenseGuard.DecodeStringAt(3030), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// The tab-button down and highlight images (3070 and 3106) follow the same decode, lookup
        /// and cast path. A missing key here also yields null rather than an exception.
        /// </summary>
        internal static System.Drawing.Bitmap main_tabbtn_down {
            get {
                object obj = ResourceManager.GetObject(global::Licensing.LicenseGuard.DecodeStringAt(3070), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap main_tabbtn_highlight {
            get {
                object obj = ResourceManager.GetObject(global::Licensing.LicenseGuard.DecodeStringAt(3106), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap safeminilogin {
            get {
                object obj = ResourceManager.GetObject(global::Licensing.LicenseGuard.DecodeStringAt(3152), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// This is the last entry and has the highest number, 3182. Any image property added after
        /// it takes the same shape: decode its number, call GetObject with resourceCulture, and
        /// cast to Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap update2 {
            get {
                object obj = ResourceManager.GetObject(global::Licensing.LicenseGuard.DecodeStringAt(3182), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
