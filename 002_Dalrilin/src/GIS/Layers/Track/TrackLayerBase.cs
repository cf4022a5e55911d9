/*
 * Loads one piece of equipment's track for a time interval from a PostgreSQL database through
 * stored procedures, keeps it as an ordered list of track points plus grouped states and markers,
 * and draws it on a map. LoadInterval opens a connection, sets the session time zone and fills
 * _locations; the protected state loaders are there for derived classes to add state groups and
 * markers. LoadIntersectingLayerData must run after loading and before drawing: it projects points
 * and markers to screen coordinates, thins the points by pixel distance and by count, and clusters
 * nearby markers. DrawTrack strokes the printed points as an outlined line with direction arrows.
 * DeletePoints and DeleteValues remove stored data through stored procedures, and DeletePoints
 * also trims the in-memory list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using Devart.Data.PostgreSql;
using IPoint = NetTopologySuite.Geometries.Point;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;
using Point = System.Drawing.Point;
using ConnectionState = Dalrilin.GIS.Layers.Track.States.ConnectionState;
using Dalrilin;
using Dalrilin.Extensions;
using Dalrilin.GIS.Layers.Track.Markers;
using Dalrilin.GIS.Layers.Track.States;
using Dalrilin.Sensors.Values;

namespace Dalrilin.GIS.Layers.Track
{
  public abstract class TrackLayerBase : LayerBase
  {
    #region Static Fields

    /// <summary>
    /// Static, so every layer shares one reader that turns the PostGIS binary geometry in p_point
    /// into NetTopologySuite geometries.
    /// </summary>
    private static readonly PostGisReader PostGisReader = new PostGisReader(new GeometryFactory());

    public const int IMAGE_SIZE = 24;

    public const int CommandTimeout = 300;

    #endregion // Static Fields

    #region Fields

    /// <summary>
    /// Small triangle with its tip at (8, 4), pointing along +X inside an 8 by 8 box; DrawTrack
    /// centres, rotates and places it on a segment.
    /// </summary>
    private static readonly Point[] Arrow =
    {
      new Point(0, 0),
      new Point(8, 4),
      new Point(0, 8)
    };

    /// <summary>
    /// Screen length of track, in pixels, that must build up before the next direction arrow is
    /// drawn.
    /// </summary>
    private const int ArrowStep = 150;

    private const int MinPointDistance = 10; // in Pixel

    /// <summary>
    /// Used as a divisor when thinning; thinning only starts once 2000 or more printed points fall
    /// on one side of the draw envelope.
    /// </summary>
    private const int TargetNumberOfPointsToDisplay = 1000;

    /// <summary>
    /// A marker nearer than this to a group's first marker joins that group.
    /// </summary>
    private const int MinMarkerDistance = 24; // in Pixel 

    /// <summary>
    /// Closed polygon (first and last points equal) centred on the origin, spanning -10..10 in X
    /// and -12..12 in Y.
    /// </summary>
    protected static readonly Point[] _unitArrow = new Point[]
    {
      new Point(0, -12), new Point(3, -9), new Point(10, 9), new Point(7, 12), new Point(0, 7), new Point(-7, 12), new Point(-10, 9),
      new Point(-3, -9), new Point(0, -12)
    };

    /// <summary>
    /// Passed as object_id or p_equipment_id to every stored procedure here.
    /// </summary>
    protected readonly long _equipmentId;

    /// <summary>
    /// Track points in the order the reader returned them; each point's Index is compared against
    /// ranges in DrawTrack.
    /// </summary>
    protected List<TrackPoint> _locations = new List<TrackPoint>();

    protected List<StatesInformation> _states = new List<StatesInformation>();

    protected List<TrackMarkerBase> _markers = new List<TrackMarkerBase>();

    protected List<TrackGroupMarker> _groupMarkers = new List<TrackGroupMarker>();

    #endregion // Fields

    #region Properties

    /// <summary>
    /// With no points and no markers the envelope stays empty, because nothing ever expands it.
    /// </summary>
    public virtual Envelope Bounds
    {
      get
      {
        var result = new Envelope();
        foreach (var point in _locations)
          result.ExpandToInclude(point.Location.Coordinate);
        foreach (var marker in _markers)
          result.ExpandToInclude(marker.Location.Coordinate);
        return result;
      }
    }

    public Color TrackColor { get; }

    #endregion // Properties

    #region Constructor

    protected TrackLayerBase(string layerName, long equipmentId, Color trackColor)
      : base(layerName, true)
    {
      _equipmentId = equipmentId;
      TrackColor = trackColor;
    }

    #endregion // Constructor

    #region Methods

    /// <summary>
    /// Uses its own connection, which is disposed when loading ends, so the time zone setting
    /// affects only this load.
    /// </summary>
    public void LoadInterval(DateTime from, DateTime till)
    {
      using (var connection = new PgSqlConnection(DalrilinApplicationContext.Instance.ConnectionString))
      {
        connection.Open();

        using (var command = connection.CreateCommand())
        {
          // The session time zone is set to the local offset at the start of the interval,
          // daylight saving and minutes included, so timestamp values are read back in that
          // offset and can be tagged as local time in LoadInterval.
          command.CommandText = $"SET TIME ZONE INTERVAL '{TimeZoneInfo.Local.GetUtcOffset(from)}'";
          command.ExecuteNonQuery();
        }

        // The time zone is a session setting, so the overload has to run on this same open
        // connection to read timestamps in that offset.
        LoadInterval(connection, from, till);
      }
    }

    /// <summary>
    /// Rejects the first and last points and any out-of-range index; with 10 points only indices 1
    /// to 8 pass.
    /// </summary>
    public virtual void DeletePoints(int startIndex, int endIndex)
    {
      if (startIndex <= 0 || startIndex >= _locations.Count - 1 || endIndex <= 0 || endIndex >= _locations.Count - 1)
        return;

      // The database deletion range comes from the times of the two chosen points, not from their
      // indices.
      var from = _locations[startIndex].Time;
      var till = _locations[endIndex].Time;
      using (var connection = new PgSqlConnection(DalrilinApplicationContext.Instance.ConnectionString))
      {
        connection.Open();

        using (var tzCommand = connection.CreateCommand())
        {
          // Same session time zone setup as LoadInterval, using the offset at the start time.
          tzCommand.CommandText = $"SET TIME ZONE INTERVAL '{TimeZoneInfo.Local.GetUtcOffset(from)}'";
          tzCommand.ExecuteNonQuery();
        }
        
        using (var command = new PgSqlCommand("delete_track_points", connection))
        {
          command.CommandType = CommandType.StoredProcedure;
          command.CommandTimeout = CommandTimeout;

          command.Parameters.Add("p_equipment_id", PgSqlType.Int).Value = _equipmentId;
          command.Parameters.Add("p_from", PgSqlType.TimeStampTZ).Value = from;
          command.Parameters.Add("p_till", PgSqlType.TimeStampTZ).Value = till;

          command.ExecuteNonQuery();
        }
      }

      // Removes indices startIndex through endIndex - 1; for 3 and 6 it removes points 3, 4 and 5
      // and keeps point 6.
      _locations.RemoveRange(startIndex, endIndex - startIndex);
      var index = 0;
      // Renumbers so each Index matches its list position again, which DrawTrack's range
      // comparisons depend on.
      _locations.ForEach(point => point.Index = index++);
    }

    /// <summary>
    /// The default TableType returns without opening a connection; any other value besides Adc and
    /// LLs throws after the connection is opened, and the using block still disposes it.
    /// </summary>
    public void DeleteValues(TableType type, int index, DateTime from, DateTime till)
    {
      if (type == default(TableType))
        return;

      using (var connection = new PgSqlConnection(DalrilinApplicationContext.Instance.ConnectionString))
      {
        connection.Open();

        using (var tzCommand = connection.CreateCommand())
        {
          tzCommand.CommandText = $"SET TIME ZONE INTERVAL '{TimeZoneInfo.Local.GetUtcOffset(from)}'";
          tzCommand.ExecuteNonQuery();
        }

        string storedProcedureName;
        switch (type)
        {
          case TableType.Adc:
            storedProcedureName = "delete_adc_values";
            break;
          case TableType.LLs:
            storedProcedureName = "delete_lls_values";
            break;
          default:
            throw new InvalidOperationException($"Invalid value type: {type}");
        }

        using (var command = new PgSqlCommand(storedProcedureName, connection))
        {
          command.CommandType = CommandType.StoredProcedure;
          command.CommandTimeout = CommandTimeout;

          command.Parameters.Add("p_equipment_id", PgSqlType.Int).Value = _equipmentId;
          command.Parameters.Add("p_index", PgSqlType.Int).Value = index;
          command.Parameters.Add("p_from", PgSqlType.TimeStampTZ).Value = from;
          command.Parameters.Add("p_till", PgSqlType.TimeStampTZ).Value = till;

          command.ExecuteNonQuery();
        }
      }
    }

    /// <summary>
    /// Appends to _locations and relies on the caller having set the session time zone; each column
    /// is cast to an exact type, so the procedure must return these types.
    /// </summary>
    public virtual void LoadInterval(PgSqlConnection connection, DateTime from, DateTime till)
    {
      using (var command = new PgSqlCommand("track_get_object_locations", connection))
      {
        command.CommandType = CommandType.StoredProcedure;
        command.CommandTimeout = CommandTimeout;

        command.Parameters.Add("object_id", PgSqlType.Int).Value = _equipmentId;
        command.Parameters.Add("from_time", PgSqlType.TimeStampTZ).Value = from;
        command.Parameters.Add("to_time", PgSqlType.TimeStampTZ).Value = till;

        using (var reader = command.ExecuteReader())
        {
          var index = 0;
          while (reader.Read())
          {
            // Timestamps are tagged Local without conversion, since the session time zone already
            // makes them read in the local offset; index numbers each new point from 0.
            var point = new TrackPoint(index++, DateTime.SpecifyKind((DateTime) reader["p_dt_tm"], DateTimeKind.Local), (short) reader["p_direction"], (short) reader["p_speed"], (double) reader["p_race"],
              (short) reader["p_satellite_gps"], (IPoint) PostGisReader.Read((byte[]) reader["p_point"]), false);
            _locations.Add(point);
          }

          var first = _locations.FirstOrDefault();
          if (first != null)
            first.Race = 0.0; // race could have been resetted
        }
      }
    }

    /// <summary>
    /// Projects every point, whatever the region, then decides which points are printed; region
    /// only defines the envelope used for thinning.
    /// </summary>
    public override void LoadIntersectingLayerData(Envelope region)
    {
      if (_locations.Count > 1)
      {
        // Projecting all points as one LineString yields one screen coordinate per point in the
        // same order, so position i maps back to point i; a single point is projected alone
        // because a LineString needs two coordinates.
        var ls = new LineString(_locations.Select(l => l.Location.Coordinate).ToArray());
        var locations = _map.GeoToScreen(ls);

        for (var i = 0; i < _locations.Count; ++i)
          _locations[i].ScreenLocation = locations[i];
      }
      else if (_locations.Count == 1)
        _locations[0].ScreenLocation = _map.GeoToScreen(_locations[0].Location);

      // Find drawable points
      var markedPoint = 0;
      for (var i = 0; i < _locations.Count; ++i)
      {
        var point = _locations[i];

        // First and last point must be displayed
        if (i == 0)
        {
          point.Print = true;
          point.Race = 0.0; // race could have been resetted
        }
        else if (i == _locations.Count - 1)
          point.Print = true;
        else
        {
          // Distance is measured to the last printed point, not the previous one; points 4, 8 and
          // 12 px from it give hidden, hidden, printed, and the third becomes the new reference.
          var distance = Length(_locations[markedPoint].ScreenLocation, point.ScreenLocation);
          if (distance > MinPointDistance)
          {
            markedPoint = i;
            point.Print = true;
          }
          else
            point.Print = false;
        }
      }

      // If visible number of Points more as the 1000 per border, reduct the points
      // Calc drawable envelope
      var drawEnvelope = new Envelope(region);
      // A copy of region, so region itself is left unchanged by Zoom(120) before the containment
      // tests.
      drawEnvelope.Zoom(120);

      var points = _locations.Where(point => point.Print).ToList();

      var oldCount = points.Count;
      var oldInRect = points.Count(point => drawEnvelope.Contains(point.Location.Coordinate));
      var oldOutRect = oldCount - oldInRect;

      // Floor of count over 1000 gives the keep-every-nth step; 3500 points inside give 3, so
      // every third is kept, while 1999 give 1 and are left alone.
      var drawInRect = Math.Floor((double) oldInRect / TargetNumberOfPointsToDisplay);
      var drawOutRect = Math.Floor((double) oldOutRect / TargetNumberOfPointsToDisplay);

      if (drawInRect >= 2 || drawOutRect >= 2)
      {
        var actualInRectNr = 0;
        var actualOutRectNr = 0;
        // Starts at 1 and stops before the end so the first and last printed points stay; inside
        // and outside points have separate counters and steps, so each side is thinned on its own.
        for (var i = 1; i < points.Count - 1; i++)
        {
          var point = points[i];
          var inRect = drawEnvelope.Contains(point.Location.Coordinate);
          if (inRect)
          {
            if (drawInRect >= 2)
              point.Print = actualInRectNr++ % drawInRect == 0;
          }
          else if (drawOutRect >= 2)
          {
            point.Print = (actualOutRectNr++ % drawOutRect == 0);
          }
        }
      }

      // Calc on Screen Display Position of visible Service Points
      if (_markers.Count > 1)
      {
        // Markers get screen positions the same way as points, including the single-marker case.
        var ls = new LineString(_markers.Select(p => p.Location.Coordinate).ToArray());
        var markers = _map.GeoToScreen(ls);

        for (var i = 0; i < _markers.Count; ++i)
          _markers[i].ScreenLocation = markers[i];
      }
      else if (_markers.Count == 1)
        _markers[0].ScreenLocation = _map.GeoToScreen(_markers[0].Location);

      // Grouping uses screen distances, so it must come after marker positions are set.
      PopulateUnitsOfDisplayOfInformationPoints();
    }

    /// <summary>
    /// Greedy clustering: the first remaining printed marker seeds a group, every other remaining
    /// marker closer than MinMarkerDistance to that seed joins it, and all of them leave the pool;
    /// this repeats until every printed marker is in exactly one group.
    /// </summary>
    protected void PopulateUnitsOfDisplayOfInformationPoints()
    {
      _groupMarkers.Clear();
      var markers = _markers.Where(p => p.Print).ToList();
      while (markers.Count > 0)
      {
        var unit = new TrackGroupMarker
        {
          markers[0]
        };

        // Walks backwards so RemoveAt does not shift markers not yet checked; distance is measured
        // to the seed only, not to other members.
        for (var o = markers.Count - 1; o > 0; o--)
        {
          if (Length(unit.First().ScreenLocation, markers[o].ScreenLocation) < MinMarkerDistance)
          {
            unit.Add(markers[o]);
            markers.RemoveAt(o);
          }
        }

        markers.RemoveAt(0);

        _groupMarkers.Add(unit);
      }
    }

    /// <summary>
    /// Fewer than two points draws nothing; otherwise the full index range of the list is drawn.
    /// </summary>
    protected void DrawTrack(Graphics g, List<TrackPoint> points, Color color)
    {
      if (points.Count < 2)
        return;

      DrawTrack(g, points, color, points[0].Index, points[points.Count - 1].Index);
    }

    /// <summary>
    /// Segments and arrows are collected into one path and stroked twice, 4 px black then 3 px
    /// colour, giving an outlined line. A segment is added only when both endpoint indices lie in
    /// [fromIndex, tillIndex], but arrow spacing counts every segment, so arrows keep the same
    /// places whatever range is drawn.
    /// </summary>
    protected void DrawTrack(Graphics g, List<TrackPoint> points, Color color, int fromIndex, int tillIndex)
    {
      using (var gp = new GraphicsPath())
      {
        using (var matrix = new Matrix())
        {
          var len = 0.0d;
          for (var i = 0; i < points.Count - 1; ++i)
          {
            var p1 = points[i].ScreenLocation;
            var p2 = points[i + 1].ScreenLocation;
            var d = Length(p1, p2);

            if (points[i].Index >= fromIndex && points[i + 1].Index <= tillIndex)
              gp.AddLine(p1, p2);
            len += d;
            // Segments of 60, 60 and 40 px reach 160 on the third, so its arrow is drawn and the
            // counter restarts at 0, dropping the extra 10.
            if (len >= ArrowStep)
            {
              var angle = Angle(p2, p1);

              using (var tmps = new GraphicsPath())
              {
                tmps.AddPolygon(Arrow);

                // The matrix is reused, so it is reset each time; GDI+ prepends by default, so the
                // translation applies first, centring the 8 by 8 arrow at p1 plus (d/2, 0), and
                // the rotation about p1 then turns it onto the segment.
                matrix.Reset();
                matrix.RotateAt((float) angle, p1);
                matrix.Translate(p1.X + (float) (d / 2) - 4, p1.Y - 4);
                tmps.Transform(matrix);

                if (points[i].Index >= fromIndex && points[i + 1].Index <= tillIndex)
                  gp.AddPath(tmps, true);
              }
              len = 0.0;
            }
          }

          using (Pen pen = new Pen(Color.Black, 4) { LineJoin = LineJoin.Round })
            g.DrawPath(pen, gp);

          using (Pen pen = new Pen(color, 3) { LineJoin = LineJoin.Round })
            g.DrawPath(pen, gp);
        }
      }
    }

    /// <summary>
    /// Derives stop periods from the speeds of _locations, so the points must be loaded first; a
    /// speed above 2 counts as moving. Each completed group is a Stop state followed by a Start
    /// state, and each one is stored and turned into parking markers.
    /// </summary>
    protected virtual void LoadMotionStates(PgSqlConnection connection, DateTime from, DateTime till, TimeSpan minDuration, bool show)
    {
      var minPointDistance = TimeSpan.FromMinutes(3.0);    // min Time between Start Point and first location
      const int speedToRecognise = 2;                      // mminimal speed to recognise us in movement
      StatesInformation states = null;

      for (var i = 0; i < _locations.Count; ++i)
      {
        var point = _locations[i];
        if (i == 0)
        {
          if (point.Speed > speedToRecognise)
          {
            // With from 08:00 and a moving first point at 08:05, a stop 08:00 to 08:05 is
            // recorded; at 08:02 nothing is.
            if (point.Time - from >= minPointDistance)
            {
              states = new StatesInformation(new MotionState(EMotionState.Stop, from, point.Location));
              states.States.Add(new MotionState(EMotionState.Start, point.Time, point.Location));
              _states.Add(states);
              _markers.AddRange(ParkingMarker.GetPoints(states, minDuration, show));
              states = null;
            }
          }
          else
          {
            // A slow first point opens a stop that begins at from, not at the point's own time.
            states = new StatesInformation(new MotionState(EMotionState.Stop, from, point.Location));
            if (i == _locations.Count - 1) // QPK only 'stop' point
            {
              states.States.Add(new MotionState(EMotionState.Start, till, point.Location));
              _states.Add(states);
              _markers.AddRange(ParkingMarker.GetPoints(states, minDuration, show));
            }
          }
        }
        else if (i == _locations.Count - 1)
        {
          if (states == null)
          {
            if (point.Speed > speedToRecognise)
            {
              // A moving last point with no open stop gets a stop running to till only if it is at
              // least three minutes before till.
              if (till - point.Time >= minPointDistance)
              {
                states = new StatesInformation(new MotionState(EMotionState.Stop, point.Time, point.Location));
                states.States.Add(new MotionState(EMotionState.Start, till, point.Location));
                _states.Add(states);
                _markers.AddRange(ParkingMarker.GetPoints(states, minDuration, show));
              }
            }
            else
            {
              states = new StatesInformation(new MotionState(EMotionState.Stop, point.Time, point.Location));
              states.States.Add(new MotionState(EMotionState.Start, till, point.Location));
              _states.Add(states);
              _markers.AddRange(ParkingMarker.GetPoints(states, minDuration, show));
            }
          }
          else
          {
            // An open stop closes at the last point's time if it moves, otherwise it runs on to
            // till.
            if (point.Speed > speedToRecognise)
            {
              states.States.Add(new MotionState(EMotionState.Start, point.Time, point.Location));
              _states.Add(states);
              _markers.AddRange(ParkingMarker.GetPoints(states, minDuration, show));
            }
            else
            {
              states.States.Add(new MotionState(EMotionState.Start, till, point.Location));
              _states.Add(states);
              _markers.AddRange(ParkingMarker.GetPoints(states, minDuration, show));
            }
          }
        }
        else
        {
          // In the middle, the first fast point closes an open stop at its time; the first slow
          // point opens one, and later slow points keep the original start.
          if (point.Speed > speedToRecognise)
          {
            if (states != null)
            {
              states.States.Add(new MotionState(EMotionState.Start, point.Time, point.Location));
              _states.Add(states);
              _markers.AddRange(ParkingMarker.GetPoints(states, minDuration, show));
              states = null;
            }
          }
          else if (states == null)
          {
            states = new StatesInformation(new MotionState(EMotionState.Stop, point.Time, point.Location));
          }
        }
      }
    }

    /// <summary>
    /// Each initial state starts a new group and stores the previous one; rows before the first
    /// initial state are dropped, and the last open group is stored after the loop. No markers are
    /// made here.
    /// </summary>
    protected void LoadConnectionStates(PgSqlConnection connection, DateTime from, DateTime till)
    {
      using (var command = new PgSqlCommand("track_get_server_connection_states", connection))
      {
        command.CommandType = CommandType.StoredProcedure;
        command.CommandTimeout = CommandTimeout;

        command.Parameters.Add("object_id", PgSqlType.Int).Value = _equipmentId;
        command.Parameters.Add("from_time", PgSqlType.TimeStampTZ).Value = from;
        command.Parameters.Add("to_time", PgSqlType.TimeStampTZ).Value = till;

        using (var reader = command.ExecuteReader())
        {
          StatesInformation info = null;
          while (reader.Read())
          {
            var state = new ConnectionState((EConnectionState) (short) reader["p_state"], DateTime.SpecifyKind((DateTime) reader["p_dt_tm"], DateTimeKind.Local), reader.GetGeometry("p_point") as IPoint);
            if (state.IsInitial)
            {
              if (info != null)
                _states.Add(info);
              info = new StatesInformation(state);
            }
            else
              info?.States.Add(state);
          }

          if (info != null)
            _states.Add(info);
        }
      }
    }

    /// <summary>
    /// Groups rows like LoadConnectionStates and also adds navigation markers for each stored
    /// group, including the last.
    /// </summary>
    protected void LoadNavigationReceiverStates(PgSqlConnection connection, DateTime from, DateTime till, TimeSpan minDuration, bool show)
    {
      using (var command = new PgSqlCommand("track_get_navigation_receiver_states", connection))
      {
        command.CommandType = CommandType.StoredProcedure;
        command.CommandTimeout = CommandTimeout;

        command.Parameters.Add("object_id", PgSqlType.Int).Value = _equipmentId;
        command.Parameters.Add("from_time", PgSqlType.TimeStampTZ).Value = from;
        command.Parameters.Add("to_time", PgSqlType.TimeStampTZ).Value = till;

        using (var reader = command.ExecuteReader())
        {
          StatesInformation info = null;
          while (reader.Read())
          {
            var state = new GPSState((EGPSState) (short)reader["p_state"], DateTime.SpecifyKind((DateTime) reader["p_dt_tm"], DateTimeKind.Local), reader.GetGeometry("p_point") as IPoint);
            if (state.IsInitial)
            {
              if (info != null)
              {
                _states.Add(info);
                _markers.AddRange(NavigationMarker.GetPoints(info, minDuration, show));
              }

              info = new StatesInformation(state);
            }
            else
            {
              info?.States.Add(state);
            }
          }

          // No initial state was read, so nothing is stored.
          if (info == null)
            return;

          _states.Add(info);
          _markers.AddRange(NavigationMarker.GetPoints(info, minDuration, show));
        }
      }
    }

    /// <summary>
    /// Groups rows like the other loaders and adds power supply markers for each stored group.
    /// </summary>
    protected void LoadPowerSupplyStates(PgSqlConnection connection, DateTime from, DateTime till, TimeSpan minDuration, bool show)
    {
      using (var command = new PgSqlCommand("track_get_power_supply_states", connection))
      {
        command.CommandType = CommandType.StoredProcedure;
        command.CommandTimeout = CommandTimeout;

        command.Parameters.Add("object_id", PgSqlType.Int).Value = _equipmentId;
        command.Parameters.Add("from_time", PgSqlType.TimeStampTZ).Value = from;
        command.Parameters.Add("to_time", PgSqlType.TimeStampTZ).Value = till;

        using (var reader = command.ExecuteReader())
        {
          StatesInformation info = null;
          while (reader.Read())
          {
            var state = new PowerSupplyState((EPowerSupplyState) (short)reader["p_state"], DateTime.SpecifyKind((DateTime) reader["p_dt_tm"], DateTimeKind.Local), reader.GetGeometry("p_point") as IPoint);
            if (state.IsInitial)
            {
              if (info != null)
              {
                _states.Add(info);
                _markers.AddRange(PowerSupplyMarker.GetPoints(info, minDuration, show));
              }

              info = new StatesInformation(state);
            }
            else if (info != null)
            {
              // A complete state that follows a CutOff in the same group is stored as TurnOn.
              if (state.IsComplete && ((PowerSupplyState) info.States.Last()).State == EPowerSupplyState.CutOff)
                state.State = EPowerSupplyState.TurnOn; // fix in QPK Me2 firmware
              info.States.Add(state);
            }

          }

          if (info == null)
            return;

          _states.Add(info);
          _markers.AddRange(PowerSupplyMarker.GetPoints(info, minDuration, show));
        }
      }
    }

    #endregion // Methods
  }
}
