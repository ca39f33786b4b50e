using System;
using System.Drawing;

namespace DORLELIO.CT.WELRADOR
{
	namespace Definition
	{
		#region Tools
		/// <summary>
		/// Describes the type of tool
		/// See: Tool
		/// </summary>
		public enum ToolType { OPERATION = 0, INTERACTOR = 1 };
		#endregion


		/// <summary>
		/// The edit states differ by the axis a reposition is allowed on.
		/// </summary>
		public enum EditMode { NONE=0, REPOSITION=1, MOVE=2, REPOSITION_VERTICAL=3, REPOSITION_HORIZONTAL=4 }
		#region Image Pixels
		/// <summary>
		/// Internal format of pixel values
		/// See: IImagePixels
		/// </summary>
		public enum PixelFormat { GRAY_8, GRAY_16, RGB, ARGB }
		/// <summary>
		/// Interface to pixel values
		/// </summary>
		public interface IImagePixels
		{
			/// <summary>
			/// Format of Pixel values
			/// </summary>
			PixelFormat PixelFormat { get; }
			/// <summary>
			/// Width of image (pixels)
			/// </summary>
			int Width { get; }
			/// <summary>
			/// Height of image (pixels)
			/// </summary>
			int Height { get; }
			/// <summary>
			/// Take control of pixel values
			/// </summary>
			/// <returns>Pointer to first pixel</returns>
			IntPtr Lock();
			/// <summary>
			/// Relinquish control of pixel values
			/// </summary>
			void Unlock();
		}
		#endregion
	
		#region Image Source
		/// <summary>
		/// Looks up tag metadata by the packed group/element value.
		/// </summary>
		public interface IMetaDictionary
		{
			string ImplementorID { get; }
			IMetaTag GetTag(uint tag);
		}

		/// <summary>
		/// Image Attribute as defined by an IMetaDictionary
		/// </summary>
		public interface IMetaTag
		{
			/// <summary>
			/// IMetaDictionary that defines this tag
			/// </summary>
			IMetaDictionary Dictionary { get; }
			/// <summary>
			/// Unique value identical to index
			/// </summary>
			uint Tag { get; }
			/// <summary>
			/// Human readable name
			/// </summary>
			string Name { get; }
			/// <summary>
			/// Value Representation Type
			/// </summary>
			int VR { get; }
		}

		/// <summary>
		/// Receives the window width and centre that the view applies.
		/// </summary>
		public delegate void ViewWindowCenterChangeEventHandler (object sender, int window, int center);

		/// <summary>
		/// Interface to Image Data Source
		/// </summary>
		public interface IImageSource
		{
			/// <summary>
			/// The meaning of the remaining members comes from the implementing class.
			/// </summary>
			bool Valid { get; set; }
			/// <summary>
			/// ARGB colors by gray level
			/// </summary>
			uint[] LUT { get; }
			/// <summary>
			/// Volume offset from origin on screen
			/// </summary>
			PointF Offset { get; set; }
			/// <summary>
			/// Size of pixel (mm)
			/// </summary>
			SizeF PixelSize { get; }
			/// <summary>
			/// Display magnification
			/// </summary>
			float Scale { get; set; }
			/// <summary>
			/// Size of Volume (slices)
			/// </summary>
			Size ImageSize { get; }
			/// <summary>
			/// Pixel layout of the memory returned by Lock.
			/// </summary>
			PixelFormat Format { get; }

			void Refresh();
			void Refresh(int mode, int currentFrame);
			/// <summary>
			/// The two overloads take a frame index, or a mode and a frame index.
			/// </summary>
			int ValidFrame(int frame);
			int ValidFrame(int mode, int frame);
			/// <summary>
			/// Each Lock must be matched by an Unlock before another caller uses the pixels.
			/// </summary>
			IntPtr Lock();
			void Unlock();
			void Touch();
			DateTime Touched { get; }
			/// <summary>
			/// Events are held back between SuppendEvents and ResumeEvents, so calls should come in
			/// pairs.
			/// </summary>
			void SuppendEvents();
			void ResumeEvents();
		}
		#endregion

		/// <summary>
		/// Interface to Fast Graphics implementations
		/// </summary>
		public interface IFastGraphics
		{
			/// <summary>
			/// GrayScale mapping of color values
			/// </summary>
			bool GrayScale { get; set; }
			/// <summary>
			/// Transform defines how coordinates are mapped to screen position
			/// </summary>
			System.Drawing.Drawing2D.Matrix Transform { get; set; }

			/// <summary>
			/// Draws rectangle
			/// </summary>
			/// <param name="pen">defines color and width of rectangle border</param>
			/// <param name="x">Left side</param>
			/// <param name="y">Top</param>
			/// <param name="width">Distance from left side to right side</param>
			/// <param name="height">Distance from top to bottom</param>
			void DrawRectangle(System.Drawing.Pen pen, float x, float y, float width, float height);
			/// <summary>
			/// Fills rectangle
			/// </summary>
			/// <param name="color">Color of fill</param>
			/// <param name="x">Left side</param>
			/// <param name="y">Top</param>
			/// <param name="width">Distance from left side to right side</param>
			/// <param name="height">DIstance from top to bottom</param>
			void FillRectangle(System.Drawing.Color color, float x, float y, float width, float height);
			/// <summary>
			/// Draws line from (x0,y0) to (x1,y1)
			/// </summary>
			/// <param name="pen">defines color and width of line</param>
			void DrawLine(System.Drawing.Pen pen, float x0, float y0, float x1, float y1);
			/// <summary>
			/// Draws connected line segments
			/// </summary>
			/// <param name="pen">defines color and width of lines</param>
			/// <param name="points">Array of 2D points representing ends of line segments</param>
			void DrawLines(System.Drawing.Pen pen, System.Drawing.PointF[] points);
			/// <summary>
			/// Draws smooth curved line
			/// </summary>
			/// <param name="pen">defines color and width of line</param>
			/// <param name="points">Array of 2D points in path of curved line</param>
			void DrawCurve(System.Drawing.Pen pen, System.Drawing.PointF[] points);
			/// <summary>
			/// Draws smooth curved line connecting end to start of line
			/// </summary>
			/// <param name="pen">defines color and width of line</param>
			/// <param name="points">Array of 2D points in path of curved line</param>
			/// <param name="tension">Amount of sharpness along path (0 to 1)</param>
			void DrawClosedCurve(System.Drawing.Pen pen, System.Drawing.PointF[] points, float tension);
			/// <summary>
			/// Draws ellipse
			/// </summary>
			/// <param name="pen">defines color and width of ellipse border</param>
			/// <param name="x">Left side of bounding rectangle</param>
			/// <param name="y">Top of bounding rectangle</param>
			/// <param name="width">Width of bounding rectangle</param>
			/// <param name="height">Height of bounding rectangle</param>
			void DrawEllipse(System.Drawing.Pen pen, float x, float y, float width, float height);
			/// <summary>
			/// Draws connected lines and curves
			/// </summary>
			/// <param name="pen">defines color and width of drawn path</param>
			/// <param name="path">Description of graphics path</param>
			void DrawPath(System.Drawing.Pen pen, System.Drawing.Drawing2D.GraphicsPath path);
			/// <summary>
			/// Fills ellipse
			/// </summary>
			/// <param name="color">Color of fill</param>
			/// <param name="x">Left side of bounding rectangle</param>
			/// <param name="y">Top of bounding rectangle</param>
			/// <param name="width">Width of bounding rectangle</param>
			/// <param name="height">Height of bounding rectangle</param>
			void FillEllipse(System.Drawing.Color color, float x, float y, float width, float height);
			/// <summary>
			/// Fills simple polygon
			/// </summary>
			/// <param name="color">Color of fill</param>
			/// <param name="points">Array of 2D points describing convex polygon</param>
			void FillPolygon(System.Drawing.Color color, PointF[] points);
			/// <summary>
			/// Fills graphics path
			/// </summary>
			/// <param name="color">Color of fill</param>
			/// <param name="path">Desciption of graphics path</param>
			void FillPath(System.Drawing.Color color, System.Drawing.Drawing2D.GraphicsPath path);
			/// <summary>
			/// Draws text string
			/// </summary>
			/// <param name="text">string to draw</param>
			/// <param name="font">Font to use for text string</param>
			/// <param name="color">Color of string</param>
			/// <param name="x">X coordinate of lower left of string</param>
			/// <param name="y">Y coordiante of lower left of string</param>
			void DrawString(string text, Font font, Color color, float x, float y);
			/// <summary>
			/// Draws text string
			/// </summary>
			/// <param name="text">string to draw</param>
			/// <param name="font">Font to use for text string</param>
			/// <param name="color">Color of string</param>
			/// <param name="x">X coordinate of lower left of string</param>
			/// <param name="y">Y coordiante of lower left of string</param>
			/// <param name="format">a StringFormat object that contains formatting information for the string, such as alignment, orientation, and tab stops. </param>
			void DrawString(string text, Font font, Color color, float x, float y, StringFormat format);
			/// <summary>
			/// Draws text string
			/// </summary>
			/// <param name="text">string to draw</param>
			/// <param name="format">a StringFormat object that contains formatting information for the string, such as alignment, orientation, and tab stops. </param>
			/// <param name="font">Font to use for text string</param>
			/// <param name="color">Color of string</param>
			/// <param name="rect">Bounding rectangle of text</param>
			void DrawString(string text, Font font, Color color, RectangleF rect, StringFormat format);
			/// <summary>
			/// Calculate the width of a string
			/// </summary>
			/// <param name="text">String to measure</param>
			/// <param name="font">Font in which to measure string</param>
			/// <returns>Size of character (1x1) in 2D space</returns>
			SizeF MeasureString(string text, Font font);
		}
	
	}
}
