-- Stand-in for the telematics server's PostgreSQL database "dalrilin" (the server is not served by any registry): tables, roles scaffolding, PostGIS.
-- Run by create.sh as the postgres OS user, before functions.sql.
--
-- Sensor tables mapped by the Entity Framework model (DalrilinModel), names as the model files should use them:
--   sensors: sensor_id serial key (SensorId); sensor_type text = TPH discriminator holding the ESensorType names
--     ('FuelVolume','TotalVolumeOfFuel','FuelConsumption','Engine','Analog','Digital','ExternalPower','Temperature','Burner');
--     object_id (ObjectId = equipment_id), name, comment, visible, initial_state (XML text);
--     analog_sensor_group_id (SensorBase.AnalogSensorGroup), digital_sensor_group_id (DigitalSensor.DigitalSensorGroup),
--     depends_of_id (AnalogSensor.DependsOf -> sensors, other side SensorBase.AnalogSensors);
--     Analog/FuelVolume: address, sampling_interval, min_value, max_value, pass_after_switching_on, skip_to_switch_off, metrics, precision;
--     FuelVolume/TotalVolumeOfFuel: data_source (DbDataSource, FuelVolume only), min_fuel_drain_value, min_fuel_drain_rate, min_fuel_up_value,
--       min_fuel_up_rate, minimum_stay_timeout (DbMinimumStayTimeout, s), detect_fuel_filling_only_while_stopped, detect_fuel_theft_in_motion,
--       separate_thefts_timeout (DbSeparateTheftsTimeout, s);
--     Digital/Engine/Burner: channel, name_of_the_active_state, name_of_the_inactive_state; Burner: output;
--     FuelConsumption: data_source (DbDataSource), channel, number_of_pulses_per_liter; Temperature: number_of_the_sensor (smallint).
--   calibration_points: calibration_point_id serial key (Id), sensor_id (FK, required), raw_value, value.
--   sensor_groups: group_id serial key (GroupId); group_type text = TPH discriminator 'Analog' | 'Digital'; name, description;
--     account_id (filled with the caller's account by default; not mapped).
--   total_fuel_sensor_items: total_sensor_id, fuel_sensor_id (join table TotalVolumeOfFuelSensor.Items <-> FuelVolumeSensor.TotalVolumeOfFuelSensors).
-- Login roles see only their account's rows in these tables (row-level security); everything else is reached through functions.

CREATE EXTENSION IF NOT EXISTS postgis;
CREATE EXTENSION IF NOT EXISTS pgcrypto;

-- Accounts, users, sessions. A user's login role is "{account_id}_{login}"; it is a member of dalrilin_users.
CREATE TABLE accounts (
  account_id serial PRIMARY KEY,
  name text NOT NULL
);

CREATE TABLE users (
  user_id serial PRIMARY KEY,
  account_id int NOT NULL REFERENCES accounts ON DELETE CASCADE,
  login text NOT NULL UNIQUE,                    -- unique over all accounts: the server gets only the login at sign-in
  password_hash text NOT NULL,                   -- crypt() hash; the login role has the same password
  role_name text GENERATED ALWAYS AS (account_id::text || '_' || login) STORED UNIQUE,
  host_mask text, email text NOT NULL DEFAULT '', surname text NOT NULL DEFAULT '', firstname text NOT NULL DEFAULT '',
  patronymic text NOT NULL DEFAULT '', description text NOT NULL DEFAULT '',
  can_create_items bool NOT NULL DEFAULT true, can_change_password bool NOT NULL DEFAULT true, can_change_settings bool NOT NULL DEFAULT true,
  account_acl int NOT NULL DEFAULT 67043328,     -- 0x03FF0000: all account rights
  equipment_acl int NOT NULL DEFAULT 268370097,  -- 0x0FFF00B1: all equipment rights
  reports uuid[] NOT NULL DEFAULT '{}',          -- allowed report GUIDs
  properties jsonb NOT NULL DEFAULT '{}'         -- UserProperties JSON
);

CREATE TABLE sessions (
  session_id uuid PRIMARY KEY DEFAULT gen_random_uuid(),
  user_id int NOT NULL REFERENCES users ON DELETE CASCADE,
  account_id int NOT NULL REFERENCES accounts ON DELETE CASCADE,
  created_at timestamptz NOT NULL DEFAULT now(),
  closed_at timestamptz
);

-- One tree for equipment, driver, trailer, geofence and fuel-card groups.
CREATE TABLE groups (
  group_id serial PRIMARY KEY,
  account_id int NOT NULL REFERENCES accounts ON DELETE CASCADE,
  kind text NOT NULL CHECK (kind IN ('equipment','driver','trailer','geofence','fuel_card')),
  parent_id int REFERENCES groups ON DELETE SET NULL,
  group_name text NOT NULL,
  group_description text,
  group_properties text
);

CREATE TABLE drivers (
  driver_id bigserial PRIMARY KEY,
  account_id int NOT NULL REFERENCES accounts ON DELETE CASCADE,
  parent_id int REFERENCES groups ON DELETE SET NULL,
  driver_surname text, driver_firstname text, driver_patronymic text, driver_phone text,
  driver_code text, driver_description text, driver_properties text
);
CREATE UNIQUE INDEX drivers_driver_code_key ON drivers (driver_code) WHERE coalesce(driver_code, '') <> '';

CREATE TABLE equipment (
  equipment_id bigserial PRIMARY KEY,
  account_id int NOT NULL REFERENCES accounts ON DELETE CASCADE,
  parent_id int REFERENCES groups ON DELETE SET NULL,
  equipment_name text NOT NULL DEFAULT '', equipment_label text, equipment_unique_id text, equipment_phone text,
  equipment_description text, equipment_properties text, equipment_vin text, equipment_reg text, equipment_brand text,
  equipment_model text, equipment_manufacture_year date, equipment_color text, equipment_fuel_economy numeric,
  equipment_locked timestamp,
  driver_id bigint REFERENCES drivers ON DELETE SET NULL,
  -- counters set through the server (SetCounters): value at set time, later value = base + growth since then
  mileage_base float8, engine_hours_base float8, counters_set_at timestamptz,
  last_access timestamptz                       -- when the server last heard the device
);
CREATE UNIQUE INDEX equipment_equipment_unique_id_key ON equipment (equipment_unique_id) WHERE coalesce(equipment_unique_id, '') <> '';

CREATE TABLE trailers (
  trailer_id bigserial PRIMARY KEY,
  account_id int NOT NULL REFERENCES accounts ON DELETE CASCADE,
  parent_id int REFERENCES groups ON DELETE SET NULL,
  trailer_name text, trailer_code text, trailer_description text, trailer_properties text
);
CREATE UNIQUE INDEX trailers_trailer_code_key ON trailers (trailer_code) WHERE coalesce(trailer_code, '') <> '';

CREATE TABLE zones (
  zone_id bigserial PRIMARY KEY,
  account_id int NOT NULL REFERENCES accounts ON DELETE CASCADE,
  parent_id int REFERENCES groups ON DELETE SET NULL,
  zone_name text, zone_description text, zone_properties text,
  zone_color int NOT NULL DEFAULT 0,
  zone_type text NOT NULL DEFAULT 'Polygon',      -- Polygon | Circle | Line
  zone_geometry geometry(Geometry, 4326) NOT NULL,
  zone_wide int,                                   -- metres: circle radius, half width of a line corridor
  zone_draw geometry(Geometry, 4326)               -- polygon the zone covers (computed by zone_compute)
);
CREATE INDEX zones_draw_idx ON zones USING gist (zone_draw);

-- Bindings of drivers and trailers to equipment (end_time NULL = still bound).
CREATE TABLE driver_bindings (
  binding_id bigserial PRIMARY KEY,
  equipment_id bigint NOT NULL REFERENCES equipment ON DELETE CASCADE,
  driver_id bigint NOT NULL REFERENCES drivers ON DELETE CASCADE,
  begin_time timestamptz NOT NULL DEFAULT now(),
  end_time timestamptz
);
CREATE TABLE trailer_bindings (
  binding_id bigserial PRIMARY KEY,
  equipment_id bigint NOT NULL REFERENCES equipment ON DELETE CASCADE,
  trailer_id bigint NOT NULL REFERENCES trailers ON DELETE CASCADE,
  begin_time timestamptz NOT NULL DEFAULT now(),
  end_time timestamptz
);

-- Device data as the telematics server stores it.
-- positions: one fix each; mileage (km, cumulative) is computed from the previous fix when inserted as NULL.
CREATE TABLE positions (
  location_id bigserial PRIMARY KEY,
  equipment_id bigint NOT NULL REFERENCES equipment ON DELETE CASCADE,
  record_time timestamptz NOT NULL,
  lon float8 NOT NULL, lat float8 NOT NULL,
  point geometry(Point, 4326) GENERATED ALWAYS AS (ST_SetSRID(ST_MakePoint(lon, lat), 4326)) STORED,
  speed smallint NOT NULL DEFAULT 0,               -- km/h
  course smallint NOT NULL DEFAULT 0,              -- degrees 0..360
  satellites smallint NOT NULL DEFAULT 0,
  mileage float8                                   -- km
);
CREATE INDEX positions_eq_time_idx ON positions (equipment_id, record_time);

-- state: 0 fault / 1 recovery (connection); EGPSState codes (navigation); EPowerSupplyState codes (power supply)
CREATE TABLE connection_states (equipment_id bigint NOT NULL REFERENCES equipment ON DELETE CASCADE, record_time timestamptz NOT NULL, state smallint NOT NULL);
CREATE TABLE navigation_states (equipment_id bigint NOT NULL REFERENCES equipment ON DELETE CASCADE, record_time timestamptz NOT NULL, state smallint NOT NULL);
CREATE TABLE power_supply_states (equipment_id bigint NOT NULL REFERENCES equipment ON DELETE CASCADE, record_time timestamptz NOT NULL, state smallint NOT NULL);
-- power supply voltages, mV
CREATE TABLE power_supply (equipment_id bigint NOT NULL REFERENCES equipment ON DELETE CASCADE, record_time timestamptz NOT NULL,
  supply_voltage int NOT NULL, battery_voltage int);
CREATE TABLE digital_inputs (equipment_id bigint NOT NULL REFERENCES equipment ON DELETE CASCADE, channel int NOT NULL, record_time timestamptz NOT NULL, value bool NOT NULL);
-- raw ADC (address = AnalogSensor.Address) and LLS fuel level sensor readings (0..65535), LLS temperature (°C, NULL = none)
CREATE TABLE adc_values (equipment_id bigint NOT NULL REFERENCES equipment ON DELETE CASCADE, address int NOT NULL, record_time timestamptz NOT NULL, value int NOT NULL);
CREATE TABLE lls_values (equipment_id bigint NOT NULL REFERENCES equipment ON DELETE CASCADE, address int NOT NULL, record_time timestamptz NOT NULL, value int NOT NULL, temperature smallint);
CREATE TABLE temperatures (equipment_id bigint NOT NULL REFERENCES equipment ON DELETE CASCADE, number int NOT NULL, record_time timestamptz NOT NULL, value float8 NOT NULL);
-- pulse/absolute counters (channel = FuelConsumptionSensor.Channel)
CREATE TABLE counter_values (equipment_id bigint NOT NULL REFERENCES equipment ON DELETE CASCADE, channel int NOT NULL, record_time timestamptz NOT NULL, value float8 NOT NULL);
-- vessel readings behind the day-by-day JSON reports; key = the JSON name the report reads (e.g. run_hours, me1_fc, "me.hours.1")
CREATE TABLE report_readings (equipment_id bigint NOT NULL REFERENCES equipment ON DELETE CASCADE, record_time timestamptz NOT NULL, key text NOT NULL, value float8 NOT NULL);
CREATE INDEX digital_inputs_idx ON digital_inputs (equipment_id, channel, record_time);
CREATE INDEX adc_values_idx ON adc_values (equipment_id, address, record_time);
CREATE INDEX lls_values_idx ON lls_values (equipment_id, address, record_time);
CREATE INDEX temperatures_idx ON temperatures (equipment_id, number, record_time);
CREATE INDEX counter_values_idx ON counter_values (equipment_id, channel, record_time);
CREATE INDEX power_supply_idx ON power_supply (equipment_id, record_time);
CREATE INDEX report_readings_idx ON report_readings (equipment_id, record_time);

-- Sensor model (see the list at the top).
CREATE TABLE sensor_groups (
  group_id serial PRIMARY KEY,
  account_id int,
  group_type text NOT NULL,
  name text, description text
);
CREATE TABLE sensors (
  sensor_id serial PRIMARY KEY,
  sensor_type text NOT NULL,
  object_id int NOT NULL,
  name text, comment text, visible bool NOT NULL DEFAULT true, initial_state text,
  analog_sensor_group_id int REFERENCES sensor_groups ON DELETE SET NULL,
  digital_sensor_group_id int REFERENCES sensor_groups ON DELETE SET NULL,
  depends_of_id int REFERENCES sensors ON DELETE SET NULL,
  address int, sampling_interval int, min_value float8, max_value float8, pass_after_switching_on int, skip_to_switch_off int,
  metrics text, precision int,
  data_source text,
  min_fuel_drain_value float8, min_fuel_drain_rate float8, min_fuel_up_value float8, min_fuel_up_rate float8,
  minimum_stay_timeout int, detect_fuel_filling_only_while_stopped bool, detect_fuel_theft_in_motion bool, separate_thefts_timeout int,
  channel int, name_of_the_active_state text, name_of_the_inactive_state text, output float8,
  number_of_pulses_per_liter float8, number_of_the_sensor smallint
);
CREATE INDEX sensors_object_idx ON sensors (object_id);
CREATE TABLE calibration_points (
  calibration_point_id serial PRIMARY KEY,
  sensor_id int NOT NULL REFERENCES sensors ON DELETE CASCADE,
  raw_value float8 NOT NULL, value float8 NOT NULL
);
CREATE TABLE total_fuel_sensor_items (
  total_sensor_id int NOT NULL REFERENCES sensors ON DELETE CASCADE,
  fuel_sensor_id int NOT NULL REFERENCES sensors ON DELETE CASCADE,
  PRIMARY KEY (total_sensor_id, fuel_sensor_id)
);

-- Fuel: card groups are groups of kind 'fuel_card'.
CREATE TABLE fuel_policies (
  policy_id serial PRIMARY KEY,
  account_id int NOT NULL REFERENCES accounts ON DELETE CASCADE,
  policy_name text NOT NULL,
  max_liters_per_tx smallint, week_liters int, month_liters int,
  allow_days_bitmap smallint NOT NULL DEFAULT 127, allow_hours_bitmap int NOT NULL DEFAULT 16777215
);
CREATE TABLE fuel_cards (
  card_id serial PRIMARY KEY,
  account_id int NOT NULL REFERENCES accounts ON DELETE CASCADE,
  group_id int REFERENCES groups ON DELETE SET NULL,
  policy_id int REFERENCES fuel_policies ON DELETE SET NULL,
  provider_type text,                              -- FuelProvider name, NULL = none
  card_number text NOT NULL,
  equipment_id int, driver_id int,
  description text,
  features smallint NOT NULL DEFAULT 0,
  blocked_at timestamptz, blocked_until timestamptz,
  created_at timestamptz NOT NULL DEFAULT now(),
  override_delta_x100 int, override_expires_at timestamptz   -- temporary extra limit (hundredths of a litre)
);
-- event_kind: 1 EasyFuel (dispenser), 2 Provider (receipt), 3 Manual; payload = FuelEventDetails as snake_case JSON (volume in litres)
CREATE TABLE fuel_events (
  event_id serial PRIMARY KEY,
  account_id int NOT NULL REFERENCES accounts ON DELETE CASCADE,
  group_id int REFERENCES groups ON DELETE SET NULL,
  event_kind smallint NOT NULL DEFAULT 3,
  fuel_card_id int REFERENCES fuel_cards ON DELETE SET NULL,
  dispenser_id int,
  equipment_id int, driver_id int,
  event_time timestamptz NOT NULL,
  event_payload text NOT NULL DEFAULT '{}'
);
CREATE INDEX fuel_events_time_idx ON fuel_events (account_id, event_time);

-- Roles: dalrilin_users (group of all login roles: EXECUTE on the client functions, the sensor tables under RLS),
-- dalrilin_server (the telematics server stand-in: server_* functions and read access to the tables).
DO $$ BEGIN
  IF NOT EXISTS (SELECT FROM pg_roles WHERE rolname = 'dalrilin_users') THEN CREATE ROLE dalrilin_users NOLOGIN; END IF;
  IF NOT EXISTS (SELECT FROM pg_roles WHERE rolname = 'dalrilin_server') THEN CREATE ROLE dalrilin_server LOGIN; END IF;
END $$;
REVOKE ALL ON SCHEMA public FROM PUBLIC;
GRANT USAGE ON SCHEMA public TO dalrilin_users, dalrilin_server;
GRANT SELECT ON ALL TABLES IN SCHEMA public TO dalrilin_server;
GRANT SELECT, INSERT, UPDATE, DELETE ON sensors, calibration_points, sensor_groups, total_fuel_sensor_items TO dalrilin_users;
GRANT USAGE ON SEQUENCE sensors_sensor_id_seq, calibration_points_calibration_point_id_seq, sensor_groups_group_id_seq TO dalrilin_users;
