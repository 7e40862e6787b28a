/*
 * Packs project settings into an array of Java strings and passes it to RunTask, after setting the
 * busy state and, when asked, deleting any file already at the target path.
 */
namespace Surveying
{
    public partial class CommandLineInvoker
    {
        public void Invoke(
            string file_path,
            bool replace_existing,
            string project_name,
            string description,
            string tags,
            string site,
            string project_author,
            double scaling,
            double z_scale_factor,
            string profile_name,
            string room
        )
        {
            // The busy flag is true only when the looked-up resource value is non-zero.
            SetBusy(ResourceIds.GetInt(101558) != 0);

            if (replace_existing)
            {
                // The file is deleted only when replacement is requested and it exists; otherwise
                // nothing is removed.
                if (System.IO.File.Exists(file_path))
                {
                    RemoveExistingFile(file_path);
                }
            }

            // Array length and every slot index come from resource lookups, so those values, not
            // the order of these lines, fix the argument order.
            Java.Lang.String[] args = new Java.Lang.String[ResourceIds.GetInt(101562)];
            args[ResourceIds.GetInt(101566)] = new Java.Lang.String(file_path);
            // bool.ToString yields "True" or "False".
            args[ResourceIds.GetInt(101570)] = new Java.Lang.String(replace_existing.ToString());
            args[ResourceIds.GetInt(101574)] = new Java.Lang.String(project_name);
            args[ResourceIds.GetInt(101578)] = new Java.Lang.String(description);
            args[ResourceIds.GetInt(101582)] = new Java.Lang.String(tags);
            args[ResourceIds.GetInt(101586)] = new Java.Lang.String(site);
            args[ResourceIds.GetInt(101590)] = new Java.Lang.String(project_author);
            // double.ToString uses the current culture, so 1.5 may become "1,5" in some locales.
            args[ResourceIds.GetInt(101594)] = new Java.Lang.String(scaling.ToString());
            args[ResourceIds.GetInt(101598)] = new Java.Lang.String(z_scale_factor.ToString());
            args[ResourceIds.GetInt(101602)] = new Java.Lang.String(profile_name);
            args[ResourceIds.GetInt(101606)] = new Java.Lang.String(room);

            RunTask(null, args);
        }
    }
}
