namespace Surveying
{
    public partial class CommandLineInvoker
    {
        /// <summary>
        /// Draws the machine on the GPS survey's plan view, between the survey data and the line work.
        /// Nothing in the source says which machine or holds one in the job, so it draws nothing.
        /// </summary>
        public void DrawMachine(MIRITIA.Cad.XCAD cad)
        {
        }
    }
}
