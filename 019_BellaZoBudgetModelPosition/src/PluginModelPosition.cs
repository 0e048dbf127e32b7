/*
 * Maps stored positions to IPosition objects, attaches each to its plan after insert or select,
 * and reloads position data, links and limits on refresh.
 */
namespace BellaZo.Budget.ModelPosition
{
   using Lib;
   using Properties;
   using MelnoFen.Lib;
   using System;

   public sealed class PluginModelPosition: PluginModelDeletable< IPosition >
   {
      #region Methods
      public PluginModelPosition( ): base( )
      {
         Config = Resources.Config;
      }
 
      protected override void AfterInsert( IPosition position )
      {
         // The containment check stops a position already in its plan from being added twice.
         if( !position.Plan.Contains( position ) ) position.Plan.Add( position );
      }

      protected override void AfterSelect( IPosition position )
      {
         position.Plan.Add( position );
      }

      protected override object[ ] ObjectToInsertParams( IPosition position )
      {
         return new Object[] { position.Plan };
      }

      protected override IPosition RowToObject( )
      {
         // The new Position gets only the plan, read as IPlan from column index 1.
         return new Position( Read<IPlan>( 1 ) );
      }

      protected override void UpdateDependedData( )
      {
         // Load Data
         Load<IPositionData>( );
         Load<ILink>( );
         Load<ILimit>( );
      }
      #endregion
   }
}
