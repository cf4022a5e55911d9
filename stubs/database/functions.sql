-- Stand-in for the telematics server's PostgreSQL database "dalrilin" (functions; the server is not served by any registry).
-- Argument order = the order the client adds its parameters; result column names and types = what the client reads.
-- Client functions run SECURITY DEFINER and scope rows to the caller's account, found from the login role (session_user = '{accountId}_{login}'),
-- or, for the equipment functions, from p_session_id. Geometry goes out as EWKB bytea (SRID 4326).

-- ---------- helpers ----------
CREATE FUNCTION current_account() RETURNS int LANGUAGE sql STABLE SECURITY DEFINER SET search_path = public AS
$$ SELECT account_id FROM users WHERE role_name = session_user $$;

CREATE FUNCTION session_account(p_session_id uuid) RETURNS int LANGUAGE plpgsql STABLE SECURITY DEFINER SET search_path = public AS $$
DECLARE a int;
BEGIN
  SELECT s.account_id INTO a FROM sessions s JOIN users u USING (user_id)
   WHERE s.session_id = p_session_id AND s.closed_at IS NULL AND u.role_name = session_user;
  IF a IS NULL THEN RAISE EXCEPTION 'Unknown or closed session %', p_session_id USING ERRCODE = '28000'; END IF;
  RETURN a;
END $$;

-- the equipment id if it belongs to the caller's account, else an exception
CREATE FUNCTION own_equipment(p_id bigint) RETURNS bigint LANGUAGE plpgsql STABLE SECURITY DEFINER SET search_path = public AS $$
BEGIN
  IF NOT EXISTS (SELECT FROM equipment WHERE equipment_id = p_id AND account_id = current_account()) THEN
    RAISE EXCEPTION 'Equipment % not found', p_id USING ERRCODE = '42704';
  END IF;
  RETURN p_id;
END $$;

CREATE FUNCTION own_sensor(p_id int) RETURNS sensors LANGUAGE plpgsql STABLE SECURITY DEFINER SET search_path = public AS $$
DECLARE s sensors;
BEGIN
  SELECT * INTO s FROM sensors WHERE sensor_id = p_id;
  IF s IS NULL OR NOT EXISTS (SELECT FROM equipment WHERE equipment_id = s.object_id AND account_id = current_account()) THEN
    RAISE EXCEPTION 'Sensor % not found', p_id USING ERRCODE = '42704';
  END IF;
  RETURN s;
END $$;

CREATE FUNCTION ewkb(g geometry) RETURNS bytea LANGUAGE sql IMMUTABLE AS $$ SELECT ST_AsEWKB(g) $$;

-- point of the fix at or before t (else the first after)
CREATE FUNCTION point_at(p_eq bigint, t timestamptz) RETURNS geometry LANGUAGE sql STABLE AS $$
  SELECT coalesce(
    (SELECT point FROM positions WHERE equipment_id = p_eq AND record_time <= t ORDER BY record_time DESC LIMIT 1),
    (SELECT point FROM positions WHERE equipment_id = p_eq AND record_time > t ORDER BY record_time LIMIT 1)) $$;

-- mileage (km) at t
CREATE FUNCTION mileage_at(p_eq bigint, t timestamptz) RETURNS float8 LANGUAGE sql STABLE AS $$
  SELECT coalesce(
    (SELECT mileage FROM positions WHERE equipment_id = p_eq AND record_time <= t ORDER BY record_time DESC LIMIT 1),
    (SELECT mileage FROM positions WHERE equipment_id = p_eq AND record_time > t ORDER BY record_time LIMIT 1)) $$;

-- positions: cumulative mileage from the previous fix when not given
CREATE FUNCTION positions_mileage() RETURNS trigger LANGUAGE plpgsql AS $$
DECLARE prev positions;
BEGIN
  IF NEW.mileage IS NULL THEN
    SELECT * INTO prev FROM positions WHERE equipment_id = NEW.equipment_id AND record_time < NEW.record_time ORDER BY record_time DESC LIMIT 1;
    NEW.mileage := CASE WHEN prev IS NULL THEN 0
      ELSE coalesce(prev.mileage, 0) + ST_DistanceSphere(prev.point, ST_SetSRID(ST_MakePoint(NEW.lon, NEW.lat), 4326)) / 1000 END;
  END IF;
  RETURN NEW;
END $$;
CREATE TRIGGER positions_mileage BEFORE INSERT ON positions FOR EACH ROW EXECUTE FUNCTION positions_mileage();

-- Runs of moving (speed >= p_threshold km/h) and standing fixes. A run ends at the first fix of the next run
-- (the last fix when it is the last run); is_first / is_last mark runs cut by the period bounds.
CREATE FUNCTION motion_islands(p_eq bigint, p_from timestamptz, p_till timestamptz, p_threshold int DEFAULT 3)
RETURNS TABLE(moving bool, begin_time timestamptz, end_time timestamptz, begin_loc bigint, end_loc bigint, max_speed smallint, is_first bool, is_last bool)
LANGUAGE sql STABLE AS $$
  WITH p AS (
    SELECT location_id, record_time, speed, speed >= p_threshold AS mv, lag(speed >= p_threshold) OVER (ORDER BY record_time) AS pv
      FROM positions WHERE equipment_id = p_eq AND record_time BETWEEN p_from AND p_till),
  g AS (SELECT *, count(*) FILTER (WHERE pv IS DISTINCT FROM mv) OVER (ORDER BY record_time) AS grp FROM p),
  i AS (SELECT grp, bool_and(mv) AS mv, min(record_time) AS b, max(record_time) AS e,
          (array_agg(location_id ORDER BY record_time))[1] AS bl, (array_agg(location_id ORDER BY record_time DESC))[1] AS el, max(speed) AS ms
          FROM g GROUP BY grp)
  SELECT mv, b, coalesce(lead(b) OVER o, e), bl, coalesce(lead(bl) OVER o, el), ms, grp = 1, lead(grp) OVER o IS NULL
    FROM i WINDOW o AS (ORDER BY grp) ORDER BY grp $$;

-- on intervals of a digital input (off_time NULL = still on); a state carried into the period starts at p_from
CREATE FUNCTION digital_intervals(p_eq bigint, p_channel int, p_from timestamptz, p_till timestamptz)
RETURNS TABLE(on_time timestamptz, off_time timestamptz) LANGUAGE sql STABLE AS $$
  WITH r AS (
    (SELECT record_time, value FROM digital_inputs WHERE equipment_id = p_eq AND channel = p_channel AND record_time < p_from ORDER BY record_time DESC LIMIT 1)
    UNION ALL
    SELECT record_time, value FROM digital_inputs WHERE equipment_id = p_eq AND channel = p_channel AND record_time BETWEEN p_from AND p_till),
  c AS (SELECT greatest(record_time, p_from) AS t, value, lag(value) OVER (ORDER BY record_time) AS pv FROM r),
  e AS (SELECT t, value, lead(t) OVER (ORDER BY t) AS nt FROM c WHERE pv IS DISTINCT FROM value)
  SELECT t, nt FROM e WHERE value ORDER BY t $$;

-- ignition: the equipment's Engine sensor input, or (no such sensor) its moving runs
CREATE FUNCTION ignition_intervals(p_eq bigint, p_from timestamptz, p_till timestamptz)
RETURNS TABLE(start_time timestamptz, stop_time timestamptz) LANGUAGE plpgsql STABLE AS $$
DECLARE ch int;
BEGIN
  SELECT channel INTO ch FROM sensors WHERE object_id = p_eq AND sensor_type = 'Engine' AND channel IS NOT NULL ORDER BY sensor_id LIMIT 1;
  IF ch IS NOT NULL THEN
    RETURN QUERY SELECT d.on_time, d.off_time FROM digital_intervals(p_eq, ch, p_from, p_till) d;
  ELSE
    RETURN QUERY SELECT m.begin_time, CASE WHEN m.is_last THEN NULL ELSE m.end_time END FROM motion_islands(p_eq, p_from, p_till) m WHERE m.moving;
  END IF;
END $$;

-- zone polygon, area (m²) and perimeter (m); circles and lines are buffered by zone_wide metres
CREATE FUNCTION zone_compute() RETURNS trigger LANGUAGE plpgsql AS $$
BEGIN
  IF ST_SRID(NEW.zone_geometry) = 0 THEN NEW.zone_geometry := ST_SetSRID(NEW.zone_geometry, 4326); END IF;
  NEW.zone_draw := CASE WHEN GeometryType(NEW.zone_geometry) IN ('POLYGON', 'MULTIPOLYGON') OR NEW.zone_wide IS NULL THEN NEW.zone_geometry
    ELSE ST_Buffer(NEW.zone_geometry::geography, NEW.zone_wide)::geometry END;
  RETURN NEW;
END $$;
CREATE TRIGGER zones_compute BEFORE INSERT OR UPDATE ON zones FOR EACH ROW EXECUTE FUNCTION zone_compute();

-- ---------- accounts, users (run as postgres) ----------
CREATE FUNCTION create_account(p_name text) RETURNS int LANGUAGE sql AS
$$ INSERT INTO accounts (name) VALUES (p_name) RETURNING account_id $$;

-- Adds (or updates) a user and its login role "{account}_{login}" with the same password, member of dalrilin_users.
CREATE FUNCTION create_user(p_account_id int, p_login text, p_password text,
  p_account_acl int DEFAULT 67043328, p_equipment_acl int DEFAULT 268370097, p_reports uuid[] DEFAULT '{}') RETURNS int
LANGUAGE plpgsql AS $$
DECLARE uid int; r text := p_account_id::text || '_' || p_login;
BEGIN
  INSERT INTO users (account_id, login, password_hash, account_acl, equipment_acl, reports)
  VALUES (p_account_id, p_login, crypt(p_password, gen_salt('bf')), p_account_acl, p_equipment_acl, p_reports)
  ON CONFLICT (login) DO UPDATE SET password_hash = EXCLUDED.password_hash, account_acl = EXCLUDED.account_acl,
    equipment_acl = EXCLUDED.equipment_acl, reports = EXCLUDED.reports
  RETURNING user_id INTO uid;
  IF EXISTS (SELECT FROM pg_roles WHERE rolname = r) THEN
    EXECUTE format('ALTER ROLE %I LOGIN PASSWORD %L', r, p_password);
  ELSE
    EXECUTE format('CREATE ROLE %I LOGIN PASSWORD %L', r, p_password);
  END IF;
  EXECUTE format('GRANT dalrilin_users TO %I', r);
  RETURN uid;
END $$;

-- ---------- the telematics server stand-in (role dalrilin_server) ----------
-- Checks the password; on success opens a session and returns the Session JSON, else NULL.
CREATE FUNCTION server_sign_in(p_login text, p_password text) RETURNS text LANGUAGE plpgsql SECURITY DEFINER SET search_path = public AS $$
DECLARE u users; a accounts; sid uuid;
BEGIN
  SELECT * INTO u FROM users WHERE login = p_login;
  IF u IS NULL OR u.password_hash <> crypt(p_password, u.password_hash) THEN RETURN NULL; END IF;
  SELECT * INTO a FROM accounts WHERE account_id = u.account_id;
  INSERT INTO sessions (user_id, account_id) VALUES (u.user_id, u.account_id) RETURNING session_id INTO sid;
  RETURN json_build_object('sid', sid, 'account', json_build_object('id', a.account_id, 'name', a.name),
    'acl', json_build_object('account_acl', u.account_acl, 'equipment_acl', u.equipment_acl, 'reports', u.reports),
    'user', json_build_object('id', u.user_id, 'login', u.login, 'host_mask', u.host_mask, 'email', u.email, 'surname', u.surname,
      'firstname', u.firstname, 'patronymic', u.patronymic, 'description', u.description, 'can_create_items', u.can_create_items,
      'can_change_password', u.can_change_password, 'can_change_settings', u.can_change_settings, 'properties', u.properties))::text;
END $$;

CREATE FUNCTION server_close_session(p_session_id uuid) RETURNS void LANGUAGE sql SECURITY DEFINER SET search_path = public AS
$$ UPDATE sessions SET closed_at = now() WHERE session_id = p_session_id AND closed_at IS NULL $$;

CREATE FUNCTION server_set_user_properties(p_session_id uuid, p_properties text) RETURNS void LANGUAGE sql SECURITY DEFINER SET search_path = public AS
$$ UPDATE users SET properties = coalesce(p_properties, '{}')::jsonb WHERE user_id = (SELECT user_id FROM sessions WHERE session_id = p_session_id) $$;

-- SetCounters: stores the baseline; the current values are baseline + growth since then
CREATE FUNCTION server_set_counters(p_session_id uuid, p_equipment_id bigint, p_mileage float8, p_engine_hours float8) RETURNS void
LANGUAGE sql SECURITY DEFINER SET search_path = public AS $$
  UPDATE equipment e SET mileage_base = p_mileage, engine_hours_base = p_engine_hours, counters_set_at = now()
   WHERE equipment_id = p_equipment_id AND account_id = (SELECT account_id FROM sessions WHERE session_id = p_session_id)
     AND (SELECT (u.equipment_acl & 1048576) <> 0 FROM sessions s JOIN users u USING (user_id) WHERE s.session_id = p_session_id) $$;

-- Live data of the session's equipment (EquipmentDataProto fields; times timestamptz, mileage km, engine hours h);
-- a position newer than last_access counts as the device heard
CREATE FUNCTION server_equipment_data(p_session_id uuid)
RETURNS TABLE(equipment_id bigint, access_time timestamptz, record_time timestamptz, last_position_time timestamptz, position_time timestamptz,
  lon float8, lat float8, speed float4, course smallint, satellites smallint, mileage float8, engine_hours float8)
LANGUAGE sql STABLE SECURITY DEFINER SET search_path = public AS $$
  SELECT e.equipment_id, greatest(e.last_access, l.record_time), l.record_time, l.record_time,
    coalesce((SELECT max(m.begin_time) FROM motion_islands(e.equipment_id, l.record_time - interval '1 day', l.record_time) m
               WHERE NOT m.moving AND m.is_last), l.record_time),
    l.lon, l.lat, l.speed::float4, l.course, l.satellites,
    CASE WHEN e.counters_set_at IS NULL THEN l.mileage ELSE e.mileage_base + l.mileage - coalesce(mileage_at(e.equipment_id, e.counters_set_at), 0) END,
    coalesce(e.engine_hours_base, 0) + coalesce((SELECT sum(extract(epoch FROM coalesce(i.stop_time, now()) - i.start_time)) / 3600
      FROM ignition_intervals(e.equipment_id, coalesce(e.counters_set_at, '-infinity'), now()) i), 0)
  FROM equipment e
  LEFT JOIN LATERAL (SELECT * FROM positions p WHERE p.equipment_id = e.equipment_id ORDER BY p.record_time DESC LIMIT 1) l ON true
  WHERE e.account_id = (SELECT account_id FROM sessions WHERE session_id = p_session_id) $$;

-- Live driver bindings (DriverDataProto): current unit, last unit, time linked
CREATE FUNCTION server_driver_data(p_session_id uuid)
RETURNS TABLE(driver_id bigint, equipment_id bigint, last_equipment_id bigint, linked_time timestamptz)
LANGUAGE sql STABLE SECURITY DEFINER SET search_path = public AS $$
  SELECT d.driver_id, CASE WHEN b.end_time IS NULL THEN b.equipment_id END, b.equipment_id, b.begin_time
  FROM drivers d
  LEFT JOIN LATERAL (SELECT * FROM driver_bindings x WHERE x.driver_id = d.driver_id ORDER BY x.begin_time DESC LIMIT 1) b ON true
  WHERE d.account_id = (SELECT account_id FROM sessions WHERE session_id = p_session_id) $$;

-- ---------- groups ----------
CREATE FUNCTION groups_of(p_kind text) RETURNS TABLE(group_id int, parent_id int, group_name text, group_description text, group_properties text)
LANGUAGE sql STABLE SECURITY DEFINER SET search_path = public AS $$
  SELECT g.group_id, g.parent_id, g.group_name, g.group_description, g.group_properties FROM groups g
   WHERE g.account_id = current_account() AND g.kind = p_kind ORDER BY g.group_id $$;
CREATE FUNCTION get_equipment_groups() RETURNS TABLE(group_id int, parent_id int, group_name text, group_description text, group_properties text)
LANGUAGE sql STABLE SECURITY DEFINER SET search_path = public AS $$ SELECT * FROM groups_of('equipment') $$;
CREATE FUNCTION get_driver_groups() RETURNS TABLE(group_id int, parent_id int, group_name text, group_description text, group_properties text)
LANGUAGE sql STABLE SECURITY DEFINER SET search_path = public AS $$ SELECT * FROM groups_of('driver') $$;
CREATE FUNCTION get_trailer_groups() RETURNS TABLE(group_id int, parent_id int, group_name text, group_description text, group_properties text)
LANGUAGE sql STABLE SECURITY DEFINER SET search_path = public AS $$ SELECT * FROM groups_of('trailer') $$;
CREATE FUNCTION get_geofence_groups() RETURNS TABLE(group_id int, parent_id int, group_name text, group_description text, group_properties text)
LANGUAGE sql STABLE SECURITY DEFINER SET search_path = public AS $$ SELECT * FROM groups_of('geofence') $$;

CREATE FUNCTION add_group(p_kind text, p_parent_id int, p_group_name text, p_group_description text, p_group_properties text) RETURNS int
LANGUAGE sql SECURITY DEFINER SET search_path = public AS $$
  INSERT INTO groups (account_id, kind, parent_id, group_name, group_description, group_properties)
  VALUES (current_account(), p_kind, (SELECT g.group_id FROM groups g WHERE g.group_id = p_parent_id AND g.account_id = current_account()),
          p_group_name, p_group_description, p_group_properties)
  RETURNING group_id $$;
CREATE FUNCTION add_equipment_group(p_parent_id int, p_group_name text, p_group_description text, p_group_properties text) RETURNS TABLE(group_id int)
LANGUAGE sql SECURITY DEFINER SET search_path = public AS $$ SELECT add_group('equipment', p_parent_id, p_group_name, p_group_description, p_group_properties) $$;
CREATE FUNCTION add_driver_group(p_parent_id int, p_group_name text, p_group_description text, p_group_properties text) RETURNS TABLE(group_id int)
LANGUAGE sql SECURITY DEFINER SET search_path = public AS $$ SELECT add_group('driver', p_parent_id, p_group_name, p_group_description, p_group_properties) $$;
CREATE FUNCTION add_trailer_group(p_parent_id int, p_group_name text, p_group_description text, p_group_properties text) RETURNS TABLE(group_id int)
LANGUAGE sql SECURITY DEFINER SET search_path = public AS $$ SELECT add_group('trailer', p_parent_id, p_group_name, p_group_description, p_group_properties) $$;
CREATE FUNCTION add_geofence_group(p_parent_id int, p_group_name text, p_group_description text, p_group_properties text) RETURNS TABLE(group_id int)
LANGUAGE sql SECURITY DEFINER SET search_path = public AS $$ SELECT add_group('geofence', p_parent_id, p_group_name, p_group_description, p_group_properties) $$;

CREATE FUNCTION edit_group(p_group_id int, p_parent_id int, p_group_name text, p_group_description text, p_group_properties text) RETURNS void
LANGUAGE sql SECURITY DEFINER SET search_path = public AS $$
  UPDATE groups g SET parent_id = (SELECT p.group_id FROM groups p WHERE p.group_id = p_parent_id AND p.account_id = g.account_id AND p.group_id <> g.group_id),
    group_name = p_group_name, group_description = p_group_description, group_properties = p_group_properties
   WHERE g.group_id = p_group_id AND g.account_id = current_account() $$;
CREATE FUNCTION delete_group(p_group_id int) RETURNS void LANGUAGE sql SECURITY DEFINER SET search_path = public AS
$$ DELETE FROM groups WHERE group_id = p_group_id AND account_id = current_account() $$;
CREATE FUNCTION delete_groups(p_group_ids int[]) RETURNS void LANGUAGE sql SECURITY DEFINER SET search_path = public AS
$$ DELETE FROM groups WHERE group_id = ANY (p_group_ids) AND account_id = current_account() $$;

-- ---------- equipment ----------
CREATE FUNCTION get_equipments(p_session_id uuid)
RETURNS TABLE(equipment_id bigint, parent_id int, equipment_name text, equipment_label text, equipment_unique_id text, equipment_phone text,
  equipment_description text, equipment_properties text, equipment_vin text, equipment_reg text, equipment_brand text, equipment_model text,
  equipment_manufacture_year date, equipment_color text, equipment_fuel_economy numeric, equipment_locked timestamp, driver_id bigint)
LANGUAGE sql STABLE SECURITY DEFINER SET search_path = public AS $$
  SELECT e.equipment_id, e.parent_id, e.equipment_name, e.equipment_label, e.equipment_unique_id, e.equipment_phone, e.equipment_description,
    e.equipment_properties, e.equipment_vin, e.equipment_reg, e.equipment_brand, e.equipment_model, e.equipment_manufacture_year,
    e.equipment_color, e.equipment_fuel_economy, e.equipment_locked, e.driver_id
  FROM equipment e WHERE e.account_id = session_account(p_session_id) ORDER BY e.equipment_id $$;

-- sets or clears an equipment's driver and keeps driver_bindings in step
CREATE FUNCTION bind_driver(p_equipment_id bigint, p_driver_id bigint) RETURNS void LANGUAGE plpgsql SECURITY DEFINER SET search_path = public AS $$
BEGIN
  IF EXISTS (SELECT FROM driver_bindings WHERE equipment_id = p_equipment_id AND end_time IS NULL AND driver_id IS NOT DISTINCT FROM p_driver_id) THEN
    RETURN;
  END IF;
  UPDATE driver_bindings SET end_time = now() WHERE end_time IS NULL AND (equipment_id = p_equipment_id OR driver_id = p_driver_id);
  UPDATE equipment SET driver_id = NULL WHERE driver_id = p_driver_id AND equipment_id <> p_equipment_id;
  UPDATE equipment SET driver_id = p_driver_id WHERE equipment_id = p_equipment_id;
  IF p_driver_id IS NOT NULL THEN
    INSERT INTO driver_bindings (equipment_id, driver_id) VALUES (p_equipment_id, p_driver_id);
  END IF;
END $$;

CREATE FUNCTION add_equipment(p_session_id uuid, p_parent_id int, p_equipment_name text, p_equipment_label text, p_equipment_unique_id text,
  p_equipment_phone text, p_equipment_description text, p_equipment_properties text, p_equipment_vin text, p_equipment_reg text,
  p_equipment_brand text, p_equipment_model text, p_equipment_manufacture_year date, p_equipment_color text, p_equipment_fuel_economy numeric,
  p_equipment_locked timestamp, p_driver_id bigint) RETURNS TABLE(equipment_id bigint)
LANGUAGE plpgsql SECURITY DEFINER SET search_path = public AS $$
DECLARE a int := session_account(p_session_id); id bigint;
BEGIN
  INSERT INTO equipment (account_id, parent_id, equipment_name, equipment_label, equipment_unique_id, equipment_phone, equipment_description,
    equipment_properties, equipment_vin, equipment_reg, equipment_brand, equipment_model, equipment_manufacture_year, equipment_color,
    equipment_fuel_economy, equipment_locked)
  VALUES (a, (SELECT g.group_id FROM groups g WHERE g.group_id = p_parent_id AND g.account_id = a), coalesce(p_equipment_name, ''), p_equipment_label,
    p_equipment_unique_id, p_equipment_phone, p_equipment_description, p_equipment_properties, p_equipment_vin, p_equipment_reg, p_equipment_brand,
    p_equipment_model, p_equipment_manufacture_year, p_equipment_color, p_equipment_fuel_economy, p_equipment_locked)
  RETURNING equipment.equipment_id INTO id;
  IF p_driver_id IS NOT NULL AND EXISTS (SELECT FROM drivers d WHERE d.driver_id = p_driver_id AND d.account_id = a) THEN
    PERFORM bind_driver(id, p_driver_id);
  END IF;
  RETURN QUERY SELECT id;
END $$;

CREATE FUNCTION edit_equipment(p_session_id uuid, p_equipment_id bigint, p_parent_id int, p_equipment_name text, p_equipment_label text,
  p_equipment_unique_id text, p_equipment_phone text, p_equipment_description text, p_equipment_properties text, p_equipment_vin text,
  p_equipment_reg text, p_equipment_brand text, p_equipment_model text, p_equipment_manufacture_year date, p_equipment_color text,
  p_equipment_fuel_economy numeric, p_equipment_locked timestamp, p_driver_id bigint) RETURNS void
LANGUAGE plpgsql SECURITY DEFINER SET search_path = public AS $$
DECLARE a int := session_account(p_session_id);
BEGIN
  UPDATE equipment SET parent_id = (SELECT g.group_id FROM groups g WHERE g.group_id = p_parent_id AND g.account_id = a),
    equipment_name = coalesce(p_equipment_name, ''), equipment_label = p_equipment_label, equipment_unique_id = p_equipment_unique_id,
    equipment_phone = p_equipment_phone, equipment_description = p_equipment_description, equipment_properties = p_equipment_properties,
    equipment_vin = p_equipment_vin, equipment_reg = p_equipment_reg, equipment_brand = p_equipment_brand, equipment_model = p_equipment_model,
    equipment_manufacture_year = p_equipment_manufacture_year, equipment_color = p_equipment_color,
    equipment_fuel_economy = p_equipment_fuel_economy, equipment_locked = p_equipment_locked
  WHERE equipment_id = p_equipment_id AND account_id = a;
  IF FOUND AND (p_driver_id IS NULL OR EXISTS (SELECT FROM drivers d WHERE d.driver_id = p_driver_id AND d.account_id = a)) THEN
    PERFORM bind_driver(p_equipment_id, p_driver_id);
  END IF;
END $$;

CREATE FUNCTION delete_equipment(p_session_id uuid, p_equipment_id bigint) RETURNS void LANGUAGE sql SECURITY DEFINER SET search_path = public AS $$
  DELETE FROM sensors WHERE object_id = p_equipment_id AND EXISTS (SELECT FROM equipment WHERE equipment_id = p_equipment_id AND account_id = session_account(p_session_id));
  DELETE FROM equipment WHERE equipment_id = p_equipment_id AND account_id = session_account(p_session_id) $$;

-- ---------- drivers ----------
CREATE FUNCTION get_drivers() RETURNS TABLE(driver_id bigint, parent_id int, driver_surname text, driver_firstname text, driver_patronymic text,
  driver_phone text, driver_code text, driver_description text, driver_properties text)
LANGUAGE sql STABLE SECURITY DEFINER SET search_path = public AS $$
  SELECT d.driver_id, d.parent_id, d.driver_surname, d.driver_firstname, d.driver_patronymic, d.driver_phone, d.driver_code,
    d.driver_description, d.driver_properties FROM drivers d WHERE d.account_id = current_account() ORDER BY d.driver_id $$;

CREATE FUNCTION add_driver(p_parent_id int, p_driver_surname text, p_driver_firstname text, p_driver_patronymic text, p_driver_phone text,
  p_driver_code text, p_driver_description text, p_driver_properties text) RETURNS TABLE(driver_id bigint)
LANGUAGE sql SECURITY DEFINER SET search_path = public AS $$
  INSERT INTO drivers (account_id, parent_id, driver_surname, driver_firstname, driver_patronymic, driver_phone, driver_code, driver_description, driver_properties)
  VALUES (current_account(), (SELECT g.group_id FROM groups g WHERE g.group_id = p_parent_id AND g.account_id = current_account()),
    p_driver_surname, p_driver_firstname, p_driver_patronymic, p_driver_phone, p_driver_code, p_driver_description, p_driver_properties)
  RETURNING driver_id $$;

CREATE FUNCTION edit_driver(p_driver_id bigint, p_parent_id int, p_driver_surname text, p_driver_firstname text, p_driver_patronymic text,
  p_driver_phone text, p_driver_code text, p_driver_description text, p_driver_properties text) RETURNS void
LANGUAGE sql SECURITY DEFINER SET search_path = public AS $$
  UPDATE drivers SET parent_id = (SELECT g.group_id FROM groups g WHERE g.group_id = p_parent_id AND g.account_id = current_account()),
    driver_surname = p_driver_surname, driver_firstname = p_driver_firstname, driver_patronymic = p_driver_patronymic, driver_phone = p_driver_phone,
    driver_code = p_driver_code, driver_description = p_driver_description, driver_properties = p_driver_properties
  WHERE driver_id = p_driver_id AND account_id = current_account() $$;

CREATE FUNCTION delete_driver(p_driver_id bigint) RETURNS void LANGUAGE sql SECURITY DEFINER SET search_path = public AS
$$ DELETE FROM drivers WHERE driver_id = p_driver_id AND account_id = current_account() $$;

CREATE FUNCTION link_driver(p_equipment_id int, p_driver_id int) RETURNS void LANGUAGE plpgsql SECURITY DEFINER SET search_path = public AS $$
BEGIN
  PERFORM own_equipment(p_equipment_id);
  IF p_driver_id IS NOT NULL AND NOT EXISTS (SELECT FROM drivers WHERE driver_id = p_driver_id AND account_id = current_account()) THEN
    RAISE EXCEPTION 'Driver % not found', p_driver_id USING ERRCODE = '42704';
  END IF;
  PERFORM bind_driver(p_equipment_id, p_driver_id);
END $$;

-- ---------- trailers ----------
CREATE FUNCTION get_trailers() RETURNS TABLE(trailer_id bigint, parent_id int, trailer_name text, trailer_code text, trailer_description text, trailer_properties text)
LANGUAGE sql STABLE SECURITY DEFINER SET search_path = public AS $$
  SELECT t.trailer_id, t.parent_id, t.trailer_name, t.trailer_code, t.trailer_description, t.trailer_properties
    FROM trailers t WHERE t.account_id = current_account() ORDER BY t.trailer_id $$;

CREATE FUNCTION add_trailer(p_parent_id int, p_trailer_name text, p_trailer_code text, p_trailer_description text, p_trailer_properties text)
RETURNS TABLE(trailer_id bigint) LANGUAGE sql SECURITY DEFINER SET search_path = public AS $$
  INSERT INTO trailers (account_id, parent_id, trailer_name, trailer_code, trailer_description, trailer_properties)
  VALUES (current_account(), (SELECT g.group_id FROM groups g WHERE g.group_id = p_parent_id AND g.account_id = current_account()),
    p_trailer_name, p_trailer_code, p_trailer_description, p_trailer_properties)
  RETURNING trailer_id $$;

CREATE FUNCTION edit_trailer(p_trailer_id bigint, p_parent_id int, p_trailer_name text, p_trailer_code text, p_trailer_description text, p_trailer_properties text)
RETURNS void LANGUAGE sql SECURITY DEFINER SET search_path = public AS $$
  UPDATE trailers SET parent_id = (SELECT g.group_id FROM groups g WHERE g.group_id = p_parent_id AND g.account_id = current_account()),
    trailer_name = p_trailer_name, trailer_code = p_trailer_code, trailer_description = p_trailer_description, trailer_properties = p_trailer_properties
  WHERE trailer_id = p_trailer_id AND account_id = current_account() $$;

CREATE FUNCTION delete_trailer(p_trailer_id bigint) RETURNS void LANGUAGE sql SECURITY DEFINER SET search_path = public AS
$$ DELETE FROM trailers WHERE trailer_id = p_trailer_id AND account_id = current_account() $$;

-- ---------- zones ----------
CREATE FUNCTION get_zones() RETURNS TABLE(zone_id bigint, parent_id int, zone_name text, zone_description text, zone_properties text, zone_color int,
  zone_type text, zone_geometry bytea, zone_wide int, zone_draw_geometry bytea, zone_area float8, zone_perimeter float8)
LANGUAGE sql STABLE SECURITY DEFINER SET search_path = public AS $$
  SELECT z.zone_id, z.parent_id, z.zone_name, z.zone_description, z.zone_properties, z.zone_color, z.zone_type, ewkb(z.zone_geometry), z.zone_wide,
    ewkb(z.zone_draw), ST_Area(z.zone_draw::geography), ST_Perimeter(z.zone_draw::geography)
  FROM zones z WHERE z.account_id = current_account() ORDER BY z.zone_id $$;

CREATE FUNCTION add_zone(p_parent_id int, p_zone_name text, p_zone_description text, p_zone_properties text, p_zone_color int, p_zone_type text,
  p_zone_geometry bytea, p_zone_wide int) RETURNS TABLE(zone_id bigint, zone_draw_geometry bytea, zone_area float8, zone_perimeter float8)
LANGUAGE sql SECURITY DEFINER SET search_path = public AS $$
  WITH z AS (
    INSERT INTO zones (account_id, parent_id, zone_name, zone_description, zone_properties, zone_color, zone_type, zone_geometry, zone_wide)
    VALUES (current_account(), (SELECT g.group_id FROM groups g WHERE g.group_id = p_parent_id AND g.account_id = current_account()),
      p_zone_name, p_zone_description, p_zone_properties, coalesce(p_zone_color, 0), coalesce(p_zone_type, 'Polygon'), ST_GeomFromEWKB(p_zone_geometry), p_zone_wide)
    RETURNING zones.zone_id, zones.zone_draw)
  SELECT z.zone_id, ewkb(z.zone_draw), ST_Area(z.zone_draw::geography), ST_Perimeter(z.zone_draw::geography) FROM z $$;

CREATE FUNCTION edit_zone(p_zone_id bigint, p_parent_id int, p_zone_name text, p_zone_description text, p_zone_properties text, p_zone_color int,
  p_zone_type text, p_zone_geometry bytea, p_zone_wide int) RETURNS TABLE(zone_draw_geometry bytea, zone_area float8, zone_perimeter float8)
LANGUAGE sql SECURITY DEFINER SET search_path = public AS $$
  WITH z AS (
    UPDATE zones SET parent_id = (SELECT g.group_id FROM groups g WHERE g.group_id = p_parent_id AND g.account_id = current_account()),
      zone_name = p_zone_name, zone_description = p_zone_description, zone_properties = p_zone_properties, zone_color = coalesce(p_zone_color, 0),
      zone_type = coalesce(p_zone_type, 'Polygon'), zone_geometry = ST_GeomFromEWKB(p_zone_geometry), zone_wide = p_zone_wide
    WHERE zones.zone_id = p_zone_id AND account_id = current_account()
    RETURNING zones.zone_draw)
  SELECT ewkb(z.zone_draw), ST_Area(z.zone_draw::geography), ST_Perimeter(z.zone_draw::geography) FROM z $$;

CREATE FUNCTION delete_zone(p_zone_id bigint) RETURNS void LANGUAGE sql SECURITY DEFINER SET search_path = public AS
$$ DELETE FROM zones WHERE zone_id = p_zone_id AND account_id = current_account() $$;

-- ---------- track ----------
-- p_race: metres from the previous fix of the period (the client sums it)
CREATE FUNCTION track_get_object_locations(p_object_id int, p_from_time timestamptz, p_to_time timestamptz)
RETURNS TABLE(p_dt_tm timestamptz, p_direction smallint, p_speed smallint, p_race float8, p_satellite_gps smallint, p_point bytea)
LANGUAGE sql STABLE SECURITY DEFINER SET search_path = public AS $$
  SELECT p.record_time, p.course, p.speed, coalesce((p.mileage - lag(p.mileage) OVER (ORDER BY p.record_time)) * 1000, 0), p.satellites, ewkb(p.point) FROM positions p
   WHERE p.equipment_id = own_equipment(p_object_id) AND p.record_time BETWEEN p_from_time AND p_to_time ORDER BY p.record_time $$;

CREATE FUNCTION track_get_server_connection_states(p_object_id int, p_from_time timestamptz, p_to_time timestamptz)
RETURNS TABLE(p_state smallint, p_dt_tm timestamptz, p_point bytea) LANGUAGE sql STABLE SECURITY DEFINER SET search_path = public AS $$
  SELECT s.state, s.record_time, ewkb(point_at(s.equipment_id, s.record_time)) FROM connection_states s
   WHERE s.equipment_id = own_equipment(p_object_id) AND s.record_time BETWEEN p_from_time AND p_to_time ORDER BY s.record_time $$;
CREATE FUNCTION track_get_navigation_receiver_states(p_object_id int, p_from_time timestamptz, p_to_time timestamptz)
RETURNS TABLE(p_state smallint, p_dt_tm timestamptz, p_point bytea) LANGUAGE sql STABLE SECURITY DEFINER SET search_path = public AS $$
  SELECT s.state, s.record_time, ewkb(point_at(s.equipment_id, s.record_time)) FROM navigation_states s
   WHERE s.equipment_id = own_equipment(p_object_id) AND s.record_time BETWEEN p_from_time AND p_to_time ORDER BY s.record_time $$;
CREATE FUNCTION track_get_power_supply_states(p_object_id int, p_from_time timestamptz, p_to_time timestamptz)
RETURNS TABLE(p_state smallint, p_dt_tm timestamptz, p_point bytea) LANGUAGE sql STABLE SECURITY DEFINER SET search_path = public AS $$
  SELECT s.state, s.record_time, ewkb(point_at(s.equipment_id, s.record_time)) FROM power_supply_states s
   WHERE s.equipment_id = own_equipment(p_object_id) AND s.record_time BETWEEN p_from_time AND p_to_time ORDER BY s.record_time $$;

CREATE FUNCTION track_get_speed(p_equipment_id bigint, p_from timestamptz, p_till timestamptz) RETURNS TABLE(record_time timestamptz, speed float4)
LANGUAGE sql STABLE SECURITY DEFINER SET search_path = public AS $$
  SELECT p.record_time, p.speed::float4 FROM positions p
   WHERE p.equipment_id = own_equipment(p_equipment_id) AND p.record_time BETWEEN p_from AND p_till ORDER BY p.record_time $$;

-- the points the track drops: from p_from up to, not including, p_till
CREATE FUNCTION delete_track_points(p_equipment_id int, p_from timestamptz, p_till timestamptz) RETURNS void
LANGUAGE sql SECURITY DEFINER SET search_path = public AS $$
  DELETE FROM positions WHERE equipment_id = own_equipment(p_equipment_id) AND record_time >= p_from AND record_time < p_till $$;
CREATE FUNCTION delete_adc_values(p_equipment_id int, p_index int, p_from timestamptz, p_till timestamptz) RETURNS void
LANGUAGE sql SECURITY DEFINER SET search_path = public AS $$
  DELETE FROM adc_values WHERE equipment_id = own_equipment(p_equipment_id) AND address = p_index AND record_time BETWEEN p_from AND p_till $$;
CREATE FUNCTION delete_lls_values(p_equipment_id int, p_index int, p_from timestamptz, p_till timestamptz) RETURNS void
LANGUAGE sql SECURITY DEFINER SET search_path = public AS $$
  DELETE FROM lls_values WHERE equipment_id = own_equipment(p_equipment_id) AND address = p_index AND record_time BETWEEN p_from AND p_till $$;

-- ---------- sensor values (sensor ids come from the EF sensor tables) ----------
-- raw readings of an analog-type sensor: LLS for a FuelVolume sensor on the digital interface, else ADC, by address; with the fix at or before each
CREATE FUNCTION raw_sensor_values(p_sensor_id int, p_from timestamptz, p_till timestamptz)
RETURNS TABLE(t timestamptz, v int, location_id bigint, location_time timestamptz) LANGUAGE plpgsql STABLE AS $$
DECLARE s sensors := own_sensor(p_sensor_id);
BEGIN
  IF s.sensor_type = 'FuelVolume' AND coalesce(s.data_source, 'DigitalInterface') = 'DigitalInterface' THEN
    RETURN QUERY SELECT r.record_time, r.value, l.location_id, l.record_time FROM lls_values r
      LEFT JOIN LATERAL (SELECT p.location_id, p.record_time FROM positions p WHERE p.equipment_id = r.equipment_id AND p.record_time <= r.record_time
                         ORDER BY p.record_time DESC LIMIT 1) l ON true
      WHERE r.equipment_id = s.object_id AND r.address = s.address AND r.record_time BETWEEN p_from AND p_till ORDER BY r.record_time;
  ELSE
    RETURN QUERY SELECT r.record_time, r.value, l.location_id, l.record_time FROM adc_values r
      LEFT JOIN LATERAL (SELECT p.location_id, p.record_time FROM positions p WHERE p.equipment_id = r.equipment_id AND p.record_time <= r.record_time
                         ORDER BY p.record_time DESC LIMIT 1) l ON true
      WHERE r.equipment_id = s.object_id AND r.address = s.address AND r.record_time BETWEEN p_from AND p_till ORDER BY r.record_time;
  END IF;
END $$;

-- 0..65535 as the signed smallint the client reinterprets as ushort
CREATE FUNCTION u16(v int) RETURNS smallint LANGUAGE sql IMMUTABLE AS $$ SELECT (CASE WHEN v > 32767 THEN v - 65536 ELSE v END)::smallint $$;

CREATE FUNCTION get_the_values_of_analog_sensor(p_sensor_id int, p_from timestamptz, p_till timestamptz)
RETURNS TABLE(p_dt_tm timestamptz, p_normalized_value smallint, p_location_id bigint, p_time_determining_the_location timestamptz)
LANGUAGE sql STABLE SECURITY DEFINER SET search_path = public AS $$
  SELECT t, u16(v), location_id, location_time FROM raw_sensor_values(p_sensor_id, p_from, p_till) $$;
CREATE FUNCTION get_the_values_of_fuel_volume_sensor(p_sensor_id int, p_from timestamptz, p_till timestamptz)
RETURNS TABLE(p_dt_tm timestamptz, p_fuel_level smallint, p_location_id bigint, p_time_determining_the_location timestamptz)
LANGUAGE sql STABLE SECURITY DEFINER SET search_path = public AS $$
  SELECT t, u16(v), location_id, location_time FROM raw_sensor_values(p_sensor_id, p_from, p_till) $$;
CREATE FUNCTION get_values(p_sensor_id int, p_from timestamptz, p_till timestamptz) RETURNS TABLE(p_time timestamptz, p_value text)
LANGUAGE sql STABLE SECURITY DEFINER SET search_path = public AS $$
  SELECT t, v::text FROM raw_sensor_values(p_sensor_id, p_from, p_till) $$;

CREATE FUNCTION get_the_values_of_temperature_sensor(p_sensor_id int, p_from timestamptz, p_till timestamptz)
RETURNS TABLE(p_dt_tm timestamptz, p_temperature float8) LANGUAGE sql STABLE SECURITY DEFINER SET search_path = public AS $$
  SELECT r.record_time, r.value FROM temperatures r, own_sensor(p_sensor_id) s
   WHERE r.equipment_id = s.object_id AND r.number = s.number_of_the_sensor AND r.record_time BETWEEN p_from AND p_till ORDER BY r.record_time $$;

CREATE FUNCTION get_the_values_of_external_power_sensor(p_sensor_id int, p_from timestamptz, p_till timestamptz)
RETURNS TABLE(p_dt_tm timestamptz, p_power_supply_voltage smallint, p_battery_voltage smallint)
LANGUAGE sql STABLE SECURITY DEFINER SET search_path = public AS $$
  SELECT r.record_time, u16(r.supply_voltage), u16(r.battery_voltage) FROM power_supply r, own_sensor(p_sensor_id) s
   WHERE r.equipment_id = s.object_id AND r.record_time BETWEEN p_from AND p_till ORDER BY r.record_time $$;

CREATE FUNCTION get_active_states_of_the_sensor(p_sensor_id int, p_from_time timestamptz, p_till_time timestamptz)
RETURNS TABLE(on_time timestamptz, off_time timestamptz, on_location bytea, off_location bytea)
LANGUAGE sql STABLE SECURITY DEFINER SET search_path = public AS $$
  SELECT d.on_time, d.off_time, ewkb(point_at(s.object_id, d.on_time)), ewkb(point_at(s.object_id, d.off_time))
    FROM own_sensor(p_sensor_id) s, digital_intervals(s.object_id, s.channel, p_from_time, p_till_time) d $$;

-- fuel used (litres) since p_from, one row per counter reading: absolute counters count from the last reading at or before p_from,
-- incremental counters and digital-input pulses add up; divided by the pulses per litre
CREATE FUNCTION get_counter_values(p_sensor_id int, p_from timestamptz, p_till timestamptz) RETURNS TABLE(p_time timestamptz, p_value float8)
LANGUAGE sql STABLE SECURITY DEFINER SET search_path = public AS $$
  WITH s AS (SELECT * FROM own_sensor(p_sensor_id)),
  r AS (SELECT c.record_time, c.value FROM counter_values c, s WHERE c.equipment_id = s.object_id AND c.channel = s.channel
          AND c.record_time BETWEEN p_from AND p_till),
  base AS (SELECT coalesce((SELECT c.value FROM counter_values c, s WHERE c.equipment_id = s.object_id AND c.channel = s.channel
          AND c.record_time <= p_from ORDER BY c.record_time DESC LIMIT 1), (SELECT r.value FROM r ORDER BY r.record_time LIMIT 1)) AS v)
  SELECT r.record_time,
    CASE WHEN coalesce(s.data_source, 'AbsoluteCounter') = 'AbsoluteCounter' THEN r.value - base.v
         ELSE sum(r.value) OVER (ORDER BY r.record_time) END / coalesce(nullif(s.number_of_pulses_per_liter, 0), 1)
  FROM r, s, base ORDER BY r.record_time $$;

CREATE FUNCTION get_fuel_consumption(p_sensor_id int, p_from timestamptz, p_till timestamptz) RETURNS float8
LANGUAGE sql STABLE SECURITY DEFINER SET search_path = public AS $$
  SELECT p_value FROM get_counter_values(p_sensor_id, p_from, p_till) ORDER BY p_time DESC LIMIT 1 $$;

-- ---------- reports ----------
CREATE FUNCTION report_get_location(p_location_id bigint, p_time_determining_the_location timestamptz) RETURNS TABLE(p_point bytea)
LANGUAGE sql STABLE SECURITY DEFINER SET search_path = public AS $$
  SELECT ewkb(p.point) FROM positions p JOIN equipment e USING (equipment_id)
   WHERE p.location_id = p_location_id AND e.account_id = current_account() $$;

CREATE FUNCTION report_about_parkings(p_object_id int, p_begin_time timestamptz, p_end_time timestamptz)
RETURNS TABLE(p_begin_time timestamptz, p_end_time timestamptz, p_point bytea) LANGUAGE sql STABLE SECURITY DEFINER SET search_path = public AS $$
  SELECT CASE WHEN m.is_first THEN NULL ELSE m.begin_time END, CASE WHEN m.is_last THEN NULL ELSE m.end_time END,
    ewkb((SELECT p.point FROM positions p WHERE p.location_id = m.begin_loc))
  FROM motion_islands(own_equipment(p_object_id), p_begin_time, p_end_time) m WHERE NOT m.moving ORDER BY m.begin_time $$;

-- the shifts of the days p_from..p_till (dates, or times within them): from each day's midnight plus the start time to the end time,
-- an end at or before the start on the next day; without shift times the period itself
CREATE FUNCTION shift_spans(p_from timestamptz, p_till timestamptz, p_start interval, p_end interval)
RETURNS TABLE(shift_start timestamptz, shift_end timestamptz) LANGUAGE sql STABLE AS $$
  SELECT d + p_start, d + p_end + CASE WHEN p_end > p_start THEN interval '0' ELSE interval '1 day' END
    FROM generate_series(date_trunc('day', p_from), date_trunc('day', p_till), '1 day') d WHERE num_nulls(p_start, p_end) = 0
  UNION ALL SELECT p_from, p_till WHERE num_nulls(p_start, p_end) > 0 $$;

-- moving runs within each shift; p_mileage: metres
CREATE FUNCTION get_movement_states(p_unit_id int, p_from timestamptz, p_till timestamptz, p_shift_start_time interval, p_shift_end_time interval)
RETURNS TABLE(p_shift_date date, p_start_time timestamptz, p_stop_time timestamptz, p_mileage float8, p_max_speed float8,
  p_initial_position bytea, p_final_position bytea)
LANGUAGE sql STABLE SECURITY DEFINER SET search_path = public AS $$
  SELECT (m.begin_time - coalesce(p_shift_start_time, '0'))::date, m.begin_time, m.end_time, (b.mileage - a.mileage) * 1000, m.max_speed::float8,
    ewkb(a.point), ewkb(b.point)
  FROM shift_spans(p_from, p_till, p_shift_start_time, p_shift_end_time) s
  CROSS JOIN LATERAL motion_islands(own_equipment(p_unit_id), s.shift_start, s.shift_end) m
  JOIN positions a ON a.location_id = m.begin_loc JOIN positions b ON b.location_id = m.end_loc
  WHERE m.moving ORDER BY m.begin_time $$;

CREATE FUNCTION get_ignition_states(p_unit_id int, p_from timestamptz, p_till timestamptz, p_shift_start_time interval, p_shift_end_time interval)
RETURNS TABLE(p_start_time timestamptz, p_stop_time timestamptz) LANGUAGE sql STABLE SECURITY DEFINER SET search_path = public AS $$
  SELECT i.start_time, i.stop_time FROM (SELECT min(shift_start) AS f, max(shift_end) AS t FROM shift_spans(p_from, p_till, p_shift_start_time, p_shift_end_time)) s,
    ignition_intervals(own_equipment(p_unit_id), s.f, s.t) i ORDER BY i.start_time $$;

-- bindings overlapping the period; bindings of the same driver/trailer less than p_timeout apart are merged
CREATE FUNCTION merged_bindings(p_kind text, p_equipment_id bigint, p_from timestamptz, p_till timestamptz, p_timeout interval)
RETURNS TABLE(item_id bigint, begin_time timestamptz, end_time timestamptz, duration interval, binding_count int) LANGUAGE sql STABLE AS $$
  WITH b AS (
    SELECT driver_id AS item, x.begin_time AS bt, x.end_time AS et FROM driver_bindings x WHERE p_kind = 'driver' AND x.equipment_id = p_equipment_id
    UNION ALL
    SELECT trailer_id, x.begin_time, x.end_time FROM trailer_bindings x WHERE p_kind = 'trailer' AND x.equipment_id = p_equipment_id),
  g AS (SELECT *, lag(item) OVER w AS pi, lag(et) OVER w AS pe FROM b WINDOW w AS (ORDER BY bt)),
  h AS (SELECT *, count(*) FILTER (WHERE pi IS DISTINCT FROM item OR pe IS NULL OR bt - pe > coalesce(p_timeout, '0')) OVER (ORDER BY bt) AS grp FROM g),
  m AS (SELECT item, min(bt) AS bt, CASE WHEN bool_or(et IS NULL) THEN NULL ELSE max(et) END AS et, count(*)::int AS n FROM h GROUP BY grp, item)
  SELECT item, bt, et, et - bt, n FROM m WHERE bt <= p_till AND (et IS NULL OR et >= p_from) ORDER BY bt $$;

CREATE FUNCTION get_drivers_bindings(p_equipment_id bigint, p_from timestamptz, p_till timestamptz, p_timeout interval)
RETURNS TABLE(driver_id bigint, begin_time timestamptz, end_time timestamptz, duration interval)
LANGUAGE sql STABLE SECURITY DEFINER SET search_path = public AS $$
  SELECT item_id, begin_time, end_time, duration FROM merged_bindings('driver', own_equipment(p_equipment_id), p_from, p_till, p_timeout) $$;
CREATE FUNCTION get_trailers_bindings(p_equipment_id bigint, p_from timestamptz, p_till timestamptz, p_timeout interval)
RETURNS TABLE(trailer_id bigint, begin_time timestamptz, end_time timestamptz, duration interval, binding_count int)
LANGUAGE sql STABLE SECURITY DEFINER SET search_path = public AS $$
  SELECT * FROM merged_bindings('trailer', own_equipment(p_equipment_id), p_from, p_till, p_timeout) $$;

-- visits: runs of fixes inside a zone's polygon; departure = first fix outside (NULL = still inside at the end)
CREATE FUNCTION zone_visits(p_eq bigint, p_zone_id bigint, p_from timestamptz, p_till timestamptz)
RETURNS TABLE(zone_id bigint, arrival timestamptz, departure timestamptz) LANGUAGE sql STABLE AS $$
  WITH z AS (SELECT z.zone_id, z.zone_draw FROM zones z JOIN equipment e ON e.account_id = z.account_id
              WHERE e.equipment_id = p_eq AND (p_zone_id IS NULL OR z.zone_id = p_zone_id)),
  p AS (SELECT z.zone_id, p.record_time, ST_Intersects(z.zone_draw, p.point) AS inside FROM z, positions p
         WHERE p.equipment_id = p_eq AND p.record_time BETWEEN p_from AND p_till),
  e AS (SELECT *, lag(inside) OVER (PARTITION BY zone_id ORDER BY record_time) AS pv FROM p),
  x AS (SELECT zone_id, record_time, inside, lead(record_time) OVER (PARTITION BY zone_id ORDER BY record_time) AS nt FROM e WHERE pv IS DISTINCT FROM inside)
  SELECT zone_id, record_time, nt FROM x WHERE inside ORDER BY record_time, zone_id $$;

CREATE FUNCTION get_visits(p_equipment_id bigint, p_zone_id bigint, p_from timestamptz, p_till timestamptz)
RETURNS TABLE(zone_id bigint, arrival timestamptz, departure timestamptz) LANGUAGE sql STABLE SECURITY DEFINER SET search_path = public AS $$
  SELECT * FROM zone_visits(own_equipment(p_equipment_id), p_zone_id, p_from, p_till) $$;
CREATE FUNCTION get_geofence_visits(p_equipment_id bigint, p_from timestamptz, p_till timestamptz)
RETURNS TABLE(zone_id bigint, arrival timestamptz, departure timestamptz) LANGUAGE sql STABLE SECURITY DEFINER SET search_path = public AS $$
  SELECT * FROM zone_visits(own_equipment(p_equipment_id), NULL, p_from, p_till) $$;

CREATE FUNCTION report_get_race(p_car_id int, p_from_date timestamptz, p_to_date timestamptz) RETURNS float8
LANGUAGE sql STABLE SECURITY DEFINER SET search_path = public AS $$
  SELECT max(mileage) - min(mileage) FROM positions WHERE equipment_id = own_equipment(p_car_id) AND record_time BETWEEN p_from_date AND p_to_date $$;

-- p_race: metres from the previous fix
CREATE FUNCTION report_about_overspeeding(p_car_id int, p_from_date timestamptz, p_to_date timestamptz, p_speed_limit int)
RETURNS TABLE(p_index_of_interval_speeding int, p_dt_tm timestamptz, p_point bytea, p_course smallint, p_speed smallint, p_race float8)
LANGUAGE sql STABLE SECURITY DEFINER SET search_path = public AS $$
  WITH p AS (SELECT *, speed > p_speed_limit AS over, lag(speed > p_speed_limit) OVER (ORDER BY record_time) AS pv,
               coalesce(mileage - lag(mileage) OVER (ORDER BY record_time), 0) * 1000 AS d
               FROM positions WHERE equipment_id = own_equipment(p_car_id) AND record_time BETWEEN p_from_date AND p_to_date),
  g AS (SELECT *, count(*) FILTER (WHERE over AND pv IS DISTINCT FROM true) OVER (ORDER BY record_time) AS idx FROM p)
  SELECT idx::int, record_time, ewkb(point), course, speed, d FROM g WHERE over ORDER BY record_time $$;

-- p_race: metres since the first of p_times (sent sorted)
CREATE FUNCTION report_get_races(p_object_id int, p_times timestamptz[]) RETURNS TABLE(p_time timestamptz, p_race float8)
LANGUAGE sql STABLE SECURITY DEFINER SET search_path = public AS $$
  SELECT t, coalesce((mileage_at(own_equipment(p_object_id), t) - mileage_at(own_equipment(p_object_id), p_times[1])) * 1000, 0) FROM unnest(p_times) t $$;

-- per day: first/last moving fix, mileage by day and by night (night = local time of day in [nighttime_begin, nighttime_end), 'HH:MM', may wrap)
CREATE FUNCTION report_labour_of_a_driver(p_car_id int, p_from_date timestamptz, p_to_date timestamptz, p_nighttime_begin text, p_nighttime_end text)
RETURNS TABLE(p_period_time timestamptz, p_work_beginning timestamptz, p_work_termination timestamptz, p_day_race float8, p_night_race float8)
LANGUAGE sql STABLE SECURITY DEFINER SET search_path = public AS $$
  WITH p AS (SELECT record_time, speed, mileage - lag(mileage) OVER (ORDER BY record_time) AS d, record_time::time AS tod
               FROM positions WHERE equipment_id = own_equipment(p_car_id) AND record_time BETWEEN p_from_date AND p_to_date),
  q AS (SELECT *, CASE WHEN p_nighttime_begin::time <= p_nighttime_end::time THEN tod >= p_nighttime_begin::time AND tod < p_nighttime_end::time
                       ELSE tod >= p_nighttime_begin::time OR tod < p_nighttime_end::time END AS night FROM p)
  SELECT date_trunc('day', record_time), min(record_time) FILTER (WHERE speed >= 3), max(record_time) FILTER (WHERE speed >= 3),
    coalesce(sum(d) FILTER (WHERE NOT night), 0), coalesce(sum(d) FILTER (WHERE night), 0)
  FROM q GROUP BY 1 ORDER BY 1 $$;

-- history: standing and moving periods (1 Parking, 2 Moving; 0 NoData for gaps longer than the grouping interval);
-- standing periods shorter than min_duration_of_parking count as moving; p_daily_run, p_race: km since the day's, the period's start
CREATE FUNCTION report_on_the_history_of_displacement(p_car_id int, p_from_time timestamptz, p_to_time timestamptz,
  p_interval_data_grouping interval, p_min_duration_of_parking interval)
RETURNS TABLE(p_period_type smallint, p_begin_time timestamptz, p_duration interval, p_point bytea, p_course smallint, p_speed smallint,
  p_daily_run float8, p_race float8)
LANGUAGE sql STABLE SECURITY DEFINER SET search_path = public AS $$
  WITH p AS (SELECT location_id, record_time, speed, speed >= 3 AS mv, lag(speed >= 3) OVER w AS pv, first_value(mileage) OVER w AS m0,
               record_time - lag(record_time) OVER w > p_interval_data_grouping AS gap
               FROM positions WHERE equipment_id = own_equipment(p_car_id) AND record_time BETWEEN p_from_time AND p_to_time WINDOW w AS (ORDER BY record_time)),
  g AS (SELECT *, count(*) FILTER (WHERE pv IS DISTINCT FROM mv OR gap) OVER (ORDER BY record_time) AS grp FROM p),
  i AS (SELECT grp, bool_and(mv) AS mv, bool_or(gap) AS gap, max(speed) AS ms, min(m0) AS m0,
          (array_agg(location_id ORDER BY record_time))[1] AS bl, (array_agg(location_id ORDER BY record_time DESC))[1] AS el FROM g GROUP BY grp),
  j AS (SELECT *, lead(gap) OVER o AS gap_after, lead(bl) OVER o AS nl FROM i WINDOW o AS (ORDER BY grp)),
  -- a run ends at the first fix of the next run, or at its own last fix before a gap, which is a NoData row up to the fix after it
  r AS (SELECT CASE WHEN mv THEN 2 ELSE 1 END AS t, bl, CASE WHEN gap_after THEN el ELSE coalesce(nl, el) END AS el, ms, m0 FROM j
        UNION ALL SELECT 0, el, nl, NULL, m0 FROM j WHERE gap_after)
  SELECT (CASE WHEN r.t = 1 AND b.record_time - a.record_time < coalesce(p_min_duration_of_parking, '0') THEN 2 ELSE r.t END)::smallint,
    a.record_time, b.record_time - a.record_time, ewkb(a.point), a.course, r.ms,
    b.mileage - mileage_at(a.equipment_id, date_trunc('day', a.record_time)), b.mileage - r.m0
  FROM r JOIN positions a ON a.location_id = r.bl JOIN positions b ON b.location_id = r.el
  ORDER BY a.record_time, r.t = 0 $$;

-- trips between departure zones and arrival zones: Departure when leaving a departure zone, Entry/Exit of checkpoints (NULL = none),
-- Arrival when entering an arrival zone; stops shorter than p_stop_time inside a zone are ignored
-- mileage: metres since the trip's departure
CREATE FUNCTION report_on_trips(p_vehicle_id int, p_departure_point_ids int[], p_arrival_point_ids int[], p_checkpoint_ids int[],
  p_from_time timestamptz, p_till_time timestamptz, p_stop_time interval)
RETURNS TABLE(trip_id int, event_type text, checkpoint_id int, event_time timestamptz, mileage float8)
LANGUAGE plpgsql STABLE SECURITY DEFINER SET search_path = public AS $$
DECLARE eq bigint := own_equipment(p_vehicle_id); v record; trip int := 0; open bool := false; ev record; m0 float8;
BEGIN
  FOR v IN
    SELECT * FROM (
      SELECT x.zone_id, x.arrival AS t, 'in' AS k FROM zone_visits(eq, NULL, p_from_time, p_till_time) x
      UNION ALL SELECT x.zone_id, x.departure, 'out' FROM zone_visits(eq, NULL, p_from_time, p_till_time) x WHERE x.departure IS NOT NULL) e
    ORDER BY t
  LOOP
    IF v.k = 'out' AND v.zone_id = ANY (p_departure_point_ids) THEN
      trip := trip + 1; open := true; m0 := mileage_at(eq, v.t);
      RETURN QUERY SELECT trip, 'Departure'::text, v.zone_id::int, v.t, 0::float8;
    ELSIF open AND v.k = 'in' AND v.zone_id = ANY (p_arrival_point_ids) THEN
      open := false;
      RETURN QUERY SELECT trip, 'Arrival'::text, v.zone_id::int, v.t, (mileage_at(eq, v.t) - m0) * 1000;
    ELSIF open AND v.zone_id = ANY (coalesce(p_checkpoint_ids, '{}')) THEN
      RETURN QUERY SELECT trip, CASE WHEN v.k = 'in' THEN 'Entry' ELSE 'Exit' END, v.zone_id::int, v.t, (mileage_at(eq, v.t) - m0) * 1000;
    END IF;
  END LOOP;
END $$;

-- day-by-day JSON from report_readings: keys with "rpm" average (rounded), with "avg"/"average" average, with "max" take the maximum,
-- all others sum up; one row per day of the period (session time zone), "date" = the day
CREATE FUNCTION daily_json(p_eq bigint, p_from timestamptz, p_till timestamptz) RETURNS TABLE(day timestamptz, data text) LANGUAGE sql STABLE AS $$
  -- p_till names the last day (a date, or a time within it, as the report's period page gives it)
  WITH d AS (SELECT generate_series(date_trunc('day', p_from), date_trunc('day', p_till), '1 day') AS day),
  r AS (SELECT date_trunc('day', record_time) AS day, key,
          CASE WHEN key LIKE '%rpm%' THEN round(avg(value))
               WHEN key LIKE '%avg%' OR key LIKE '%average%' THEN avg(value)
               WHEN key LIKE '%max%' THEN max(value) ELSE sum(value) END AS v
          FROM report_readings WHERE equipment_id = p_eq AND record_time >= date_trunc('day', p_from) AND record_time < date_trunc('day', p_till) + interval '1 day' GROUP BY 1, 2)
  SELECT d.day, (jsonb_build_object('date', to_char(d.day, 'YYYY-MM-DD"T"HH24:MI:SS'))
                 || coalesce((SELECT jsonb_object_agg(r.key, r.v) FROM r WHERE r.day = d.day), '{}'))::text
  FROM d ORDER BY d.day $$;

CREATE FUNCTION report_ship_daily(p_ship_id int, p_from timestamptz, p_till timestamptz) RETURNS TABLE(daily_data text)
LANGUAGE sql STABLE SECURITY DEFINER SET search_path = public AS $$ SELECT data FROM daily_json(own_equipment(p_ship_id), p_from, p_till) $$;
CREATE FUNCTION report_ship_aux_engines(p_ship_id int, p_from timestamptz, p_till timestamptz) RETURNS TABLE(aux_daily_data text)
LANGUAGE sql STABLE SECURITY DEFINER SET search_path = public AS $$ SELECT data FROM daily_json(own_equipment(p_ship_id), p_from, p_till) $$;
CREATE FUNCTION report_boat_daily(p_boat_id int, p_from timestamptz, p_till timestamptz) RETURNS TABLE(daily_data text)
LANGUAGE sql STABLE SECURITY DEFINER SET search_path = public AS $$ SELECT data FROM daily_json(own_equipment(p_boat_id), p_from, p_till) $$;
CREATE FUNCTION report_port_tender_single_engine_daily(p_ship_id int, p_from timestamptz, p_till timestamptz) RETURNS TABLE(daily_data text)
LANGUAGE sql STABLE SECURITY DEFINER SET search_path = public AS $$ SELECT data FROM daily_json(own_equipment(p_ship_id), p_from, p_till) $$;
CREATE FUNCTION report_river_operation_time_daily(p_ship_id int, p_from timestamptz, p_till timestamptz) RETURNS TABLE(daily_data text)
LANGUAGE sql STABLE SECURITY DEFINER SET search_path = public AS $$ SELECT data FROM daily_json(own_equipment(p_ship_id), p_from, p_till) $$;

-- ---------- fuel (amounts *_x100 in hundredths of a litre; weeks start on Monday, session time zone) ----------
CREATE FUNCTION payload_volume(p text) RETURNS float8 LANGUAGE plpgsql IMMUTABLE AS $$
BEGIN RETURN coalesce((p::jsonb ->> 'volume')::float8, 0); EXCEPTION WHEN others THEN RETURN 0; END $$;

CREATE FUNCTION card_spent_x100(p_card_id int, p_since timestamptz) RETURNS int LANGUAGE sql STABLE AS
$$ SELECT coalesce(round(sum(payload_volume(event_payload)) * 100), 0)::int FROM fuel_events WHERE fuel_card_id = p_card_id AND event_time >= p_since $$;

CREATE FUNCTION card_override_x100(c fuel_cards) RETURNS int LANGUAGE sql STABLE AS
$$ SELECT CASE WHEN c.override_expires_at IS NULL OR c.override_expires_at > now() THEN c.override_delta_x100 END $$;

CREATE FUNCTION get_fuel_cards()
RETURNS TABLE(card_id int, group_id int, provider_type text, policy_id int, card_number text, equipment_id int, driver_id int, description text,
  features smallint, blocked_at timestamptz, blocked_until timestamptz, created_at timestamptz, week_spent_x100 int, month_spent_x100 int,
  override_delta_x100 int, override_expires_at timestamptz, week_remaining_x100 int, month_remaining_x100 int, last_refuel_at timestamptz)
LANGUAGE sql STABLE SECURITY DEFINER SET search_path = public AS $$
  SELECT c.card_id, c.group_id, c.provider_type, c.policy_id, c.card_number, c.equipment_id, c.driver_id, c.description, c.features,
    c.blocked_at, c.blocked_until, c.created_at, s.w, s.m, c.override_delta_x100, c.override_expires_at,
    CASE WHEN p.week_liters IS NOT NULL THEN greatest(0, p.week_liters * 100 + coalesce(card_override_x100(c), 0) - s.w) END,
    CASE WHEN p.month_liters IS NOT NULL THEN greatest(0, p.month_liters * 100 + coalesce(card_override_x100(c), 0) - s.m) END,
    (SELECT max(e.event_time) FROM fuel_events e WHERE e.fuel_card_id = c.card_id)
  FROM fuel_cards c
  CROSS JOIN LATERAL (SELECT card_spent_x100(c.card_id, date_trunc('week', now())) AS w, card_spent_x100(c.card_id, date_trunc('month', now())) AS m) s
  LEFT JOIN fuel_policies p ON p.policy_id = c.policy_id
  WHERE c.account_id = current_account() ORDER BY c.card_id $$;

CREATE FUNCTION own_group(p_group_id int) RETURNS int LANGUAGE sql STABLE AS
$$ SELECT group_id FROM groups WHERE group_id = p_group_id AND account_id = current_account() $$;
CREATE FUNCTION own_policy(p_policy_id int) RETURNS int LANGUAGE sql STABLE AS
$$ SELECT policy_id FROM fuel_policies WHERE policy_id = p_policy_id AND account_id = current_account() $$;

CREATE FUNCTION add_fuel_card(p_group_id int, p_policy_id int, p_card_number text, p_equipment_id int, p_driver_id int, p_description text, p_features smallint)
RETURNS int LANGUAGE sql SECURITY DEFINER SET search_path = public AS $$
  INSERT INTO fuel_cards (account_id, group_id, policy_id, card_number, equipment_id, driver_id, description, features)
  VALUES (current_account(), own_group(p_group_id), own_policy(p_policy_id), p_card_number, p_equipment_id, p_driver_id, p_description, coalesce(p_features, 0))
  RETURNING card_id $$;

CREATE FUNCTION edit_fuel_card(p_card_id int, p_group_id int, p_policy_id int, p_card_number text, p_equipment_id int, p_driver_id int,
  p_description text, p_features smallint) RETURNS void LANGUAGE sql SECURITY DEFINER SET search_path = public AS $$
  UPDATE fuel_cards SET group_id = own_group(p_group_id), policy_id = own_policy(p_policy_id), card_number = p_card_number,
    equipment_id = p_equipment_id, driver_id = p_driver_id, description = p_description, features = coalesce(p_features, 0)
  WHERE card_id = p_card_id AND account_id = current_account() $$;

CREATE FUNCTION delete_fuel_cards(p_card_ids int[]) RETURNS void LANGUAGE sql SECURITY DEFINER SET search_path = public AS
$$ DELETE FROM fuel_cards WHERE card_id = ANY (p_card_ids) AND account_id = current_account() $$;

CREATE FUNCTION set_fuel_cards_block(p_card_ids int[], p_blocked_at timestamptz, p_blocked_until timestamptz) RETURNS void
LANGUAGE sql SECURITY DEFINER SET search_path = public AS $$
  UPDATE fuel_cards SET blocked_at = p_blocked_at, blocked_until = p_blocked_until WHERE card_id = ANY (p_card_ids) AND account_id = current_account() $$;

CREATE FUNCTION set_fuel_cards_block_by_group(p_group_id int, p_blocked_at timestamptz, p_blocked_until timestamptz) RETURNS void
LANGUAGE sql SECURITY DEFINER SET search_path = public AS $$
  UPDATE fuel_cards SET blocked_at = p_blocked_at, blocked_until = p_blocked_until WHERE group_id = p_group_id AND account_id = current_account() $$;

-- FuelCardCommands.SetOverride(cardId, overrideDeltaX100, overrideExpiresAt): a temporary extra limit; NULL delta clears it
CREATE FUNCTION set_fuel_card_override(p_card_id int, p_override_delta_x100 int, p_override_expires_at timestamptz) RETURNS void
LANGUAGE sql SECURITY DEFINER SET search_path = public AS $$
  UPDATE fuel_cards SET override_delta_x100 = p_override_delta_x100,
    override_expires_at = CASE WHEN p_override_delta_x100 IS NULL THEN NULL ELSE p_override_expires_at END
  WHERE card_id = p_card_id AND account_id = current_account() $$;

CREATE FUNCTION set_fuel_cards_usage_rules(p_card_ids int[], p_apply_group_id bool, p_group_id int, p_apply_policy_id bool, p_policy_id int,
  p_apply_features bool, p_features smallint) RETURNS void LANGUAGE sql SECURITY DEFINER SET search_path = public AS $$
  UPDATE fuel_cards SET group_id = CASE WHEN p_apply_group_id THEN own_group(p_group_id) ELSE group_id END,
    policy_id = CASE WHEN p_apply_policy_id THEN own_policy(p_policy_id) ELSE policy_id END,
    features = CASE WHEN p_apply_features THEN coalesce(p_features, 0) ELSE features END
  WHERE card_id = ANY (p_card_ids) AND account_id = current_account() $$;

CREATE FUNCTION add_fuel_card_group(p_name text, p_description text) RETURNS int LANGUAGE sql SECURITY DEFINER SET search_path = public AS
$$ SELECT add_group('fuel_card', NULL, p_name, p_description, NULL) $$;

CREATE FUNCTION get_fuel_card_groups()
RETURNS TABLE(group_id int, group_name text, description text, cards_active int, cards_blocked int, week_spent_x100 int, month_spent_x100 int, last_refuel_at timestamptz)
LANGUAGE sql STABLE SECURITY DEFINER SET search_path = public AS $$
  SELECT g.group_id, g.group_name, g.group_description,
    count(c.card_id) FILTER (WHERE NOT coalesce(c.blocked_at <= now() AND (c.blocked_until IS NULL OR c.blocked_until > now()), false))::int,
    count(c.card_id) FILTER (WHERE c.blocked_at <= now() AND (c.blocked_until IS NULL OR c.blocked_until > now()))::int,
    coalesce(sum(card_spent_x100(c.card_id, date_trunc('week', now()))), 0)::int, coalesce(sum(card_spent_x100(c.card_id, date_trunc('month', now()))), 0)::int,
    (SELECT max(e.event_time) FROM fuel_events e JOIN fuel_cards x ON x.card_id = e.fuel_card_id WHERE x.group_id = g.group_id)
  FROM groups g LEFT JOIN fuel_cards c ON c.group_id = g.group_id
  WHERE g.account_id = current_account() AND g.kind = 'fuel_card' GROUP BY g.group_id ORDER BY g.group_id $$;

CREATE FUNCTION add_fuel_policy(p_name text, p_max_liters_per_tx smallint, p_week_liters int, p_month_liters int, p_allow_days smallint, p_allow_hours int)
RETURNS int LANGUAGE sql SECURITY DEFINER SET search_path = public AS $$
  INSERT INTO fuel_policies (account_id, policy_name, max_liters_per_tx, week_liters, month_liters, allow_days_bitmap, allow_hours_bitmap)
  VALUES (current_account(), p_name, p_max_liters_per_tx, p_week_liters, p_month_liters, coalesce(p_allow_days, 0), coalesce(p_allow_hours, 0))
  RETURNING policy_id $$;

CREATE FUNCTION edit_fuel_policy(p_policy_id int, p_name text, p_max_liters_per_tx smallint, p_week_liters int, p_month_liters int,
  p_allow_days smallint, p_allow_hours int) RETURNS void LANGUAGE sql SECURITY DEFINER SET search_path = public AS $$
  UPDATE fuel_policies SET policy_name = p_name, max_liters_per_tx = p_max_liters_per_tx, week_liters = p_week_liters, month_liters = p_month_liters,
    allow_days_bitmap = coalesce(p_allow_days, 0), allow_hours_bitmap = coalesce(p_allow_hours, 0)
  WHERE policy_id = p_policy_id AND account_id = current_account() $$;

CREATE FUNCTION delete_fuel_policies(p_policy_ids int[]) RETURNS void LANGUAGE sql SECURITY DEFINER SET search_path = public AS
$$ DELETE FROM fuel_policies WHERE policy_id = ANY (p_policy_ids) AND account_id = current_account() $$;

CREATE FUNCTION get_fuel_policies()
RETURNS TABLE(policy_id int, policy_name text, max_liters_per_tx smallint, week_liters int, month_liters int, allow_days_bitmap smallint,
  allow_hours_bitmap int, cards_count int)
LANGUAGE sql STABLE SECURITY DEFINER SET search_path = public AS $$
  SELECT p.policy_id, p.policy_name, p.max_liters_per_tx, p.week_liters, p.month_liters, p.allow_days_bitmap, p.allow_hours_bitmap,
    (SELECT count(*) FROM fuel_cards c WHERE c.policy_id = p.policy_id)::int
  FROM fuel_policies p WHERE p.account_id = current_account() ORDER BY p.policy_id $$;

-- the card is found from the payload's card_number; events added through the client are manual (kind 3)
CREATE FUNCTION payload_card(p text) RETURNS int LANGUAGE plpgsql STABLE AS $$
BEGIN
  RETURN (SELECT card_id FROM fuel_cards WHERE account_id = current_account() AND card_number = p::jsonb ->> 'card_number' ORDER BY card_id LIMIT 1);
EXCEPTION WHEN others THEN RETURN NULL;
END $$;

CREATE FUNCTION add_fuel_event(p_group_id int, p_equipment_id int, p_driver_id int, p_time timestamptz, p_payload text) RETURNS int
LANGUAGE sql SECURITY DEFINER SET search_path = public AS $$
  INSERT INTO fuel_events (account_id, group_id, event_kind, fuel_card_id, equipment_id, driver_id, event_time, event_payload)
  VALUES (current_account(), own_group(p_group_id), 3, payload_card(p_payload), p_equipment_id, p_driver_id, p_time, coalesce(nullif(p_payload, ''), '{}'))
  RETURNING event_id $$;

CREATE FUNCTION edit_fuel_event(p_event_id int, p_group_id int, p_equipment_id int, p_driver_id int, p_time timestamptz, p_payload text) RETURNS void
LANGUAGE sql SECURITY DEFINER SET search_path = public AS $$
  UPDATE fuel_events SET group_id = own_group(p_group_id), equipment_id = p_equipment_id, driver_id = p_driver_id, event_time = p_time,
    event_payload = coalesce(nullif(p_payload, ''), '{}'), fuel_card_id = coalesce(payload_card(p_payload), fuel_card_id)
  WHERE event_id = p_event_id AND account_id = current_account() $$;

CREATE FUNCTION edit_fuel_events_bindings(p_event_ids int[], p_apply_group_id bool, p_group_id int, p_apply_equipment_id bool, p_equipment_id int,
  p_apply_driver_id bool, p_driver_id int) RETURNS void LANGUAGE sql SECURITY DEFINER SET search_path = public AS $$
  UPDATE fuel_events SET group_id = CASE WHEN p_apply_group_id THEN own_group(p_group_id) ELSE group_id END,
    equipment_id = CASE WHEN p_apply_equipment_id THEN p_equipment_id ELSE equipment_id END,
    driver_id = CASE WHEN p_apply_driver_id THEN p_driver_id ELSE driver_id END
  WHERE event_id = ANY (p_event_ids) AND account_id = current_account() $$;

CREATE FUNCTION delete_fuel_events(p_event_ids int[]) RETURNS void LANGUAGE sql SECURITY DEFINER SET search_path = public AS
$$ DELETE FROM fuel_events WHERE event_id = ANY (p_event_ids) AND account_id = current_account() $$;

CREATE FUNCTION get_fuel_events(p_from_time timestamptz, p_till_time timestamptz)
RETURNS TABLE(event_id int, group_id int, event_kind smallint, fuel_card_id int, dispenser_id int, equipment_id int, driver_id int,
  event_time timestamptz, event_payload text, week_limit_x100 int, month_limit_x100 int, override_x100 int)
LANGUAGE sql STABLE SECURITY DEFINER SET search_path = public AS $$
  SELECT e.event_id, e.group_id, e.event_kind, e.fuel_card_id, e.dispenser_id, e.equipment_id, e.driver_id, e.event_time, e.event_payload,
    p.week_liters * 100, p.month_liters * 100, card_override_x100(c)
  FROM fuel_events e LEFT JOIN fuel_cards c ON c.card_id = e.fuel_card_id LEFT JOIN fuel_policies p ON p.policy_id = c.policy_id
  WHERE e.account_id = current_account() AND e.event_time BETWEEN p_from_time AND p_till_time ORDER BY e.event_time, e.event_id $$;

-- ---------- sensor tables: login roles see their account's rows ----------
CREATE FUNCTION sensor_visible(p_object_id int) RETURNS bool LANGUAGE sql STABLE SECURITY DEFINER SET search_path = public AS
$$ SELECT EXISTS (SELECT FROM equipment WHERE equipment_id = p_object_id AND account_id = current_account()) $$;
CREATE FUNCTION sensor_id_visible(p_sensor_id int) RETURNS bool LANGUAGE sql STABLE SECURITY DEFINER SET search_path = public AS
$$ SELECT sensor_visible((SELECT object_id FROM sensors WHERE sensor_id = p_sensor_id)) $$;
ALTER TABLE sensor_groups ALTER COLUMN account_id SET DEFAULT current_account();
ALTER TABLE sensors ENABLE ROW LEVEL SECURITY;
ALTER TABLE calibration_points ENABLE ROW LEVEL SECURITY;
ALTER TABLE sensor_groups ENABLE ROW LEVEL SECURITY;
ALTER TABLE total_fuel_sensor_items ENABLE ROW LEVEL SECURITY;
CREATE POLICY own ON sensors USING (sensor_visible(object_id));
CREATE POLICY own ON calibration_points USING (sensor_id_visible(sensor_id));
CREATE POLICY own ON sensor_groups USING (account_id = current_account());
CREATE POLICY own ON total_fuel_sensor_items USING (sensor_id_visible(total_sensor_id));

-- ---------- rights ----------
DO $$
DECLARE f record;
BEGIN
  FOR f IN SELECT p.oid::regprocedure AS sig, p.proname, p.prosecdef FROM pg_proc p JOIN pg_namespace n ON n.oid = p.pronamespace
            WHERE n.nspname = 'public' AND NOT EXISTS (SELECT FROM pg_depend d WHERE d.objid = p.oid AND d.deptype = 'e')
  LOOP
    EXECUTE format('REVOKE EXECUTE ON FUNCTION %s FROM PUBLIC', f.sig);
    IF f.proname LIKE 'server\_%' THEN EXECUTE format('GRANT EXECUTE ON FUNCTION %s TO dalrilin_server', f.sig);
    ELSIF f.prosecdef THEN EXECUTE format('GRANT EXECUTE ON FUNCTION %s TO dalrilin_users', f.sig);
    END IF;
  END LOOP;
END $$;
