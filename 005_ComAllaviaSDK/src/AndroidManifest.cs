[assembly: Android.Runtime.ResourceDesignerAttribute("Com.Allavia.SDK.Aofcameralib.Resource", IsApplication=false)]
