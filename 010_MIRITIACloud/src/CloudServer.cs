/*
 * Holds one cloud server entry as a fixed type, icon and display title, set once in the
 * constructor and then only read. AvailableCloudServer builds one of these for each listed server.
 */
using System;
using Android.Graphics.Drawables;

namespace MIRITIA.Cloud
{
  public class CloudServer
  {
    private CloudServerType m_type;
    private Drawable        m_iconServer;
    private string          m_Title;

    /// <summary>
    /// Arguments are stored without checks, so a null icon or title reaches the property readers
    /// unchanged.
    /// </summary>
    public CloudServer(CloudServerType type, Drawable iconServer, string title)
    {
      this.m_type = type;
      this.m_iconServer = iconServer;
      this.m_Title = title;
    }

    public CloudServerType Type
    {
      get
      {
        return this.m_type;
      }
    }

    public Drawable Icon
    {
      get
      {
        return this.m_iconServer;
      }
    }

    public string Title
    {
      get
      {
        return this.m_Title;
      }
    }
  }
}
