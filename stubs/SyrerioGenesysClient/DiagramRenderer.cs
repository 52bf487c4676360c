// Stand-in for the repository server's diagram rendering (the server draws a diagram of entities and hands out its
// picture): a plain stand-in. Each diagram comes back as a blank placeholder picture of the server's diagram size;
// nothing is drawn on it. Like every server call it needs a logged-in session.
using System.Collections.Generic;
using System.Drawing;
using Syrerio.Genesys.Common.FaultContracts;

namespace Syrerio.Genesys.Client
{
    public static class DiagramRenderer
    {
        public const int Width = 960;

        public const int Height = 720;

        /// <summary>The picture of the diagram of that kind (named as the client names it) of the entities.</summary>
        /// <exception cref="System.ServiceModel.FaultException{T}">InsufficientPrivilegesFault: the session has ended.</exception>
        public static Image Render(IProject project, string diagramType, IEnumerable<IEntity> entities)
        {
            if (project.Repository.IsLoggedOut)
            {
                throw Repository.Fault(new InsufficientPrivilegesFault(), "Log in to the repository {0} first.", project.Repository.Name);
            }
            Bitmap picture = new Bitmap(Width, Height);
            using (Graphics graphics = Graphics.FromImage(picture))
            {
                graphics.Clear(Color.White);
            }
            return picture;
        }
    }
}
