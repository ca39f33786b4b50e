/*
 * Stores ImageLevelStructure items in a list typed to that class, built on CollectionBase. Each
 * method passes its call to the inherited List, which keeps insertion order and allows duplicates.
 */
using System;

namespace DORLELIO.CT.WELRADOR.Definition
   {
   public class ImageLevelStructureCollection : System.Collections.CollectionBase
      {
      #region public ImageLevelStructure Add( ImageLevelStructure value )
      public ImageLevelStructure Add( ImageLevelStructure value )
         {
         List.Add( value );
         return value;
         }
      #endregion
      #region public void AddRange( ImageLevelStructure[] values )
      public void AddRange( ImageLevelStructure[] values )
         {
         // A null array throws here. Items are added one at a time in array order.
         foreach ( ImageLevelStructure item in values )
            {
            this.Add( item );
            }
         }
      #endregion
      #region public void Remove( ImageLevelStructure value )
      public void Remove( ImageLevelStructure value )
         {
         // On CollectionBase this throws ArgumentException when the item is not in the list.
         List.Remove( value );
         }
      #endregion
      #region public void Insert( int index, ImageLevelStructure value )
      public void Insert( int index, ImageLevelStructure value )
         {
         List.Insert( index, value );
         }
      #endregion
      #region public bool Contains( ImageLevelStructure value )
      public bool Contains( ImageLevelStructure value )
         {
         return List.Contains( value );
         }
      #endregion
      #region public ImageLevelStructure this[ int index ]
      /// <summary>
      /// Read-only, so an item can be replaced only with Remove followed by Insert. The as cast
      /// gives null instead of an exception for an item of another type.
      /// </summary>
      public ImageLevelStructure this[ int index ]
         {
         get { return List[ index ] as ImageLevelStructure; }
         }
      #endregion
      #region public int IndexOf( ImageLevelStructure value )
      public int IndexOf( ImageLevelStructure value )
         {
         return List.IndexOf( value );
         }
      #endregion
      }
   }
