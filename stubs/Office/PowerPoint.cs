// Stand-in for the slide program's object model (Microsoft.Office.Interop.PowerPoint, with MsoTriState and
// MsoShapeType of Microsoft.Office.Core): an application with one open presentation of slides, shown in a window
// whose view is on one slide, the current one (the first until another is gone to; none while there is no slide).
// A slide holds shapes: the title placeholder of its layout and pictures. A picture keeps its file's bytes when it is
// saved with the document. Lists are 1-based, as in the real program; every change raises AddInHost.Changed.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Tools;

namespace Microsoft.Office.Core
{
    public enum MsoTriState
    {
        msoTrue = -1,
        msoFalse = 0
    }

    public enum MsoShapeType
    {
        msoPicture = 13,
        msoPlaceholder = 14
    }
}

namespace Microsoft.Office.Interop.PowerPoint
{
    /// <summary>The layouts a slide is made with.</summary>
    public enum PpSlideLayout
    {
        ppLayoutTitleOnly = 11
    }

    public class Application
    {
        public Application()
        {
            ActiveWindow = new DocumentWindow { View = new View(ActivePresentation) };
        }

        public Presentation ActivePresentation { get; } = new Presentation();

        public DocumentWindow ActiveWindow { get; }
    }

    public class Presentation
    {
        public Slides Slides { get; } = new Slides();

        public PageSetup PageSetup { get; } = new PageSetup();
    }

    /// <summary>The slide size in points (4:3).</summary>
    public class PageSetup
    {
        public float SlideWidth { get; set; } = 720;

        public float SlideHeight { get; set; } = 540;
    }

    public class DocumentWindow
    {
        public View View { get; internal set; }
    }

    public class View
    {
        private readonly Presentation presentation;
        private Slide slide;

        internal View(Presentation presentation)
        {
            this.presentation = presentation;
        }

        /// <summary>The current slide; null in an empty presentation.</summary>
        public Slide Slide => slide ?? presentation.Slides.FirstOrDefault();

        public void GotoSlide(int index)
        {
            slide = presentation.Slides[index];
            AddInHost.OnChanged();
        }
    }

    public class Slides : IEnumerable<Slide>
    {
        private readonly List<Slide> list = new List<Slide>();

        public Slide this[int index] => list[index - 1];

        /// <summary>Makes a slide of that layout at that place (1 to the number of slides + 1).</summary>
        public Slide Add(int Index, PpSlideLayout Layout)
        {
            var slide = new Slide(this, Layout);
            list.Insert(Index - 1, slide);
            AddInHost.OnChanged();
            return slide;
        }

        internal int IndexOf(Slide slide) => list.IndexOf(slide) + 1;

        public IEnumerator<Slide> GetEnumerator() => list.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Slide
    {
        private readonly Slides slides;

        internal Slide(Slides slides, PpSlideLayout layout)
        {
            this.slides = slides;
            Layout = layout;
            Shapes = new Shapes(layout == PpSlideLayout.ppLayoutTitleOnly);
        }

        public PpSlideLayout Layout { get; }

        public int SlideIndex => slides.IndexOf(this);

        public Shapes Shapes { get; }
    }

    public class Shapes : IEnumerable<Shape>
    {
        private readonly List<Shape> list = new List<Shape>();

        internal Shapes(bool hasTitle)
        {
            if (hasTitle)
            {
                Title = new Shape { Type = MsoShapeType.msoPlaceholder, Name = "Title 1", TextFrame = new TextFrame() };
                list.Add(Title);
            }
        }

        /// <summary>The title placeholder; null when the slide's layout has none.</summary>
        public Shape Title { get; }

        /// <summary>Places the picture of the file; saved with the document, the picture keeps the file's bytes.</summary>
        public Shape AddPicture(string FileName, MsoTriState LinkToFile, MsoTriState SaveWithDocument, float Left, float Top, float Width, float Height)
        {
            byte[] data = File.ReadAllBytes(FileName);
            var shape = new Shape
            {
                Type = MsoShapeType.msoPicture,
                Name = "Picture " + (list.Count + 1),
                PictureData = SaveWithDocument == MsoTriState.msoTrue ? data : null
            };
            list.Add(shape);
            AddInHost.OnChanged();
            return shape;
        }

        public IEnumerator<Shape> GetEnumerator() => list.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Shape
    {
        public MsoShapeType Type { get; internal set; }

        public string Name { get; set; }

        /// <summary>The text of a placeholder; null for a picture.</summary>
        public TextFrame TextFrame { get; internal set; }

        internal byte[] PictureData { get; set; }
    }

    public class TextFrame
    {
        public TextRange TextRange { get; } = new TextRange();
    }

    public class TextRange
    {
        private string text = "";

        public string Text
        {
            get { return text; }
            set { text = value ?? ""; AddInHost.OnChanged(); }
        }
    }
}
