-- Stand-in for the telematics server's database "dalrilin" (demo data set; the server is not served by any registry).
-- Account 1 "Demo", user demo/demo (role 1_demo). Yesterday (server time zone) holds a day of device data:
-- unit 1 parks at the depot, drives east (speeding 08:30-08:40), stops at the warehouse 09:00-10:30, drives back, parks;
-- unit 2 drives north and back with a lunch stop; unit 3 is a ship with day-by-day report readings.
-- Testers add data the same way: INSERT INTO positions (equipment_id, record_time, lon, lat, speed, course, satellites) (mileage is
-- computed when omitted; insert in time order), digital_inputs / adc_values / lls_values / temperatures / power_supply / counter_values,
-- and users with SELECT create_user(account_id, login, password).

SELECT create_account('Demo');
SELECT create_user(1, 'demo', 'demo', 67043328, 268370097,
  -- every report: parkings, speeding, geofences, rides, summary, fuel events, dispensing, digital sensors, counters,
  -- trailer/driver registrations, trips, reefer, business-hours parkings, ship/boat/river/port-tender reports
  ARRAY[
    'a001509d-a94f-4a5a-acdd-d285cf21700b', '0070b030-4581-4d73-8d46-7e5fd5e9bfb2', '7fc384b7-c9ff-45e5-8939-ced8baf7dbec', '6b8a7231-61f0-4b36-885e-07d746a822b4',
    '88bbe907-9e5b-445b-b1d0-d290a19b7bca', '710e7262-aa0c-4af2-b7d5-87ee4323884b', '193577f8-a20b-45ec-9074-992dfd6848ed', '933460bd-ea2d-406e-9c53-6f80c15c51d9',
    '9274d089-6dc7-4ec8-bdd0-e0afafb98da6', '29ccbd04-d406-4b23-b927-731454609d1b', '2b414b7f-d3db-4b1e-8aa6-d3e56a388da1', 'c11bcbae-5437-4acc-a229-71d64e8d12ac',
    '6da16027-be37-4eb1-9293-ece5174e5022', '8a6699c5-6e7f-43bf-b488-30f7a3043eb1', '6e258ce4-996c-4c98-9754-0c8ad21ef77c', '044ab384-ff8a-42dd-80e8-edd2ed78755f',
    '6078da98-d55e-4480-a157-fab16acdd830', '4be9eedf-5cf3-43e5-806a-210898dfdca3', '157576c2-42e8-4025-a9d1-09c381422475', 'b05a1f23-89b0-4423-8855-402c4642587f',
    '411bebd5-5b8e-4b1c-b134-a2e13678b2f5', '39fc6731-b47d-4b4f-958c-a07b3a707450', '7030a53a-193d-4f86-a388-b76ea84fba58']::uuid[]);

INSERT INTO groups (account_id, kind, parent_id, group_name, group_description) VALUES
  (1, 'equipment', NULL, 'Автопарк', 'Все машины'),            -- 1
  (1, 'equipment', 1, 'Грузовые', NULL),                       -- 2
  (1, 'equipment', NULL, 'Флот', NULL),                        -- 3
  (1, 'driver', NULL, 'Водители', NULL),                       -- 4
  (1, 'trailer', NULL, 'Прицепы', NULL),                       -- 5
  (1, 'geofence', NULL, 'Объекты', NULL),                      -- 6
  (1, 'fuel_card', NULL, 'Топливные карты', 'Основная группа'); -- 7

INSERT INTO drivers (account_id, parent_id, driver_surname, driver_firstname, driver_patronymic, driver_phone, driver_code) VALUES
  (1, 4, 'Иванов', 'Иван', 'Иванович', '+79000000001', 'D001'),
  (1, 4, 'Петров', 'Пётр', 'Петрович', '+79000000002', 'D002'),
  (1, NULL, 'Сидоров', 'Сидор', 'Сидорович', '+79000000003', 'D003');

INSERT INTO equipment (account_id, parent_id, equipment_name, equipment_label, equipment_unique_id, equipment_phone, equipment_reg, equipment_brand,
  equipment_model, equipment_manufacture_year, equipment_color, equipment_fuel_economy, equipment_properties) VALUES
  (1, 2, 'КамАЗ 001', 'К001', '350000000000001', '+79100000001', 'А001АА77', 'КамАЗ', '5490', '2019-01-01', 'white', 32.5, '{"icon": {"url": "truck", "color": -16776961}}'),
  (1, 2, 'ГАЗель 002', 'Г002', '350000000000002', '+79100000002', 'В002ВВ77', 'ГАЗ', 'Next', '2021-01-01', 'blue', 12.0, '{"icon": {"url": "van", "color": -16744448}}'),
  (1, 3, 'Теплоход 003', 'Т003', '350000000000003', '+79100000003', NULL, NULL, NULL, NULL, NULL, NULL, '{"icon": {"url": "ship", "color": -65536}, "views": ["7a309cfd-1768-47bc-ad9b-517c08cd6e69", "c1efd259-4171-42c6-b137-34bdff2f934c"]}');

INSERT INTO trailers (account_id, parent_id, trailer_name, trailer_code) VALUES (1, 5, 'Полуприцеп 1', 'T001'), (1, 5, 'Полуприцеп 2', 'T002');

-- bindings: driver 1 on unit 1 since yesterday 07:00, driver 2 on unit 2; trailer 1 on unit 1 for the morning run
INSERT INTO driver_bindings (equipment_id, driver_id, begin_time) VALUES
  (1, 1, current_date - 1 + time '07:00'), (2, 2, current_date - 1 + time '07:30');
UPDATE equipment SET driver_id = equipment_id WHERE equipment_id IN (1, 2);
INSERT INTO trailer_bindings (equipment_id, trailer_id, begin_time, end_time) VALUES
  (1, 1, current_date - 1 + time '07:30', current_date - 1 + time '12:00');

-- positions: one fix a minute from 06:00 to 20:00; speed plan (km/h) per unit, heading east (unit 1) or north (unit 2)
DO $$
DECLARE t timestamptz; lon float8; lat float8; v int; hdg int; eq int; m int; back bool;
BEGIN
  FOR eq IN 1..2 LOOP
    lon := CASE eq WHEN 1 THEN 37.600 ELSE 37.700 END; lat := 55.750;
    FOR m IN 0..(14 * 60) LOOP
      t := current_date - 1 + time '06:00' + m * interval '1 minute';
      IF eq = 1 THEN
        v := CASE WHEN m BETWEEN 120 AND 149 THEN 60 WHEN m BETWEEN 150 AND 159 THEN 110 WHEN m BETWEEN 160 AND 179 THEN 60
                  WHEN m BETWEEN 270 AND 337 THEN 60 WHEN m = 338 THEN 20 ELSE 0 END;
        back := m >= 270; hdg := CASE WHEN back THEN 270 ELSE 90 END;
      ELSE
        v := CASE WHEN m BETWEEN 150 AND 239 THEN 50 WHEN m BETWEEN 300 AND 389 THEN 50 ELSE 0 END;
        back := m >= 300; hdg := CASE WHEN back THEN 180 ELSE 0 END;
      END IF;
      INSERT INTO positions (equipment_id, record_time, lon, lat, speed, course, satellites) VALUES (eq, t, lon, lat, v, hdg, 9 + eq);
      IF hdg IN (90, 270) THEN lon := lon + (CASE WHEN back THEN -1 ELSE 1 END) * v / 60.0 / (111.32 * cos(radians(lat)));
      ELSE lat := lat + (CASE WHEN back THEN -1 ELSE 1 END) * v / 60.0 / 111.32; END IF;
    END LOOP;
  END LOOP;
  -- the ship: a few fixes on the river
  FOR m IN 0..23 LOOP
    INSERT INTO positions (equipment_id, record_time, lon, lat, speed, course, satellites)
    VALUES (3, current_date - 1 + m * interval '1 hour', 37.40 + m * 0.01, 55.80, CASE WHEN m BETWEEN 8 AND 17 THEN 15 ELSE 0 END, 90, 8);
  END LOOP;
END $$;
UPDATE equipment SET last_access = now() WHERE equipment_id IN (1, 2);

-- zones: depot polygon around unit 1's start, warehouse circle at its stop, a road corridor along unit 2's route
INSERT INTO zones (account_id, parent_id, zone_name, zone_description, zone_color, zone_type, zone_geometry, zone_wide) VALUES
  (1, 6, 'Депо', 'Стоянка', -16776961, 'Polygon', ST_GeomFromText('POLYGON((37.595 55.747,37.605 55.747,37.605 55.753,37.595 55.753,37.595 55.747))', 4326), NULL),
  (1, 6, 'Склад', 'Разгрузка', -65536, 'Circle',
    (SELECT point FROM positions WHERE equipment_id = 1 AND record_time = current_date - 1 + time '09:30'), 300),
  (1, NULL, 'Трасса', NULL, -16711936, 'Line', ST_GeomFromText('LINESTRING(37.700 55.760,37.700 55.800)', 4326), 100);

-- sensors of unit 1 (and the power sensor of unit 2), with groups and calibration
INSERT INTO sensor_groups (account_id, group_type, name, description) VALUES (1, 'Analog', 'Топливо', NULL), (1, 'Digital', 'Агрегаты', NULL);
INSERT INTO sensors (sensor_type, object_id, name, comment, visible, channel, name_of_the_active_state, name_of_the_inactive_state, digital_sensor_group_id)
  VALUES ('Engine', 1, 'Зажигание', NULL, true, 1, 'Вкл', 'Выкл', 2);                                                      -- 1
INSERT INTO sensors (sensor_type, object_id, name, visible, address, sampling_interval, min_value, max_value, metrics, precision, data_source,
  min_fuel_drain_value, min_fuel_drain_rate, min_fuel_up_value, min_fuel_up_rate, minimum_stay_timeout, detect_fuel_filling_only_while_stopped,
  detect_fuel_theft_in_motion, separate_thefts_timeout, analog_sensor_group_id)
  VALUES ('FuelVolume', 1, 'Бак', true, 1, 10, 0, 400, 'л', 1, 'DigitalInterface', -10, -1, 10, 1, 300, true, false, 600, 1);                  -- 2
INSERT INTO sensors (sensor_type, object_id, name, visible, number_of_the_sensor) VALUES ('Temperature', 1, 'Рефрижератор', true, 1);              -- 3
INSERT INTO sensors (sensor_type, object_id, name, visible) VALUES ('ExternalPower', 1, 'Питание', true);                                       -- 4
INSERT INTO sensors (sensor_type, object_id, name, visible, data_source, channel, number_of_pulses_per_liter)
  VALUES ('FuelConsumption', 1, 'Расходомер', true, 'AbsoluteCounter', 1, 100);                                                               -- 5
INSERT INTO sensors (sensor_type, object_id, name, visible, address, sampling_interval, min_value, max_value, metrics, precision, depends_of_id)
  VALUES ('Analog', 1, 'Давление', true, 2, 10, 0, 10, 'бар', 2, 1);                                                                          -- 6
INSERT INTO sensors (sensor_type, object_id, name, visible, channel, name_of_the_active_state, name_of_the_inactive_state)
  VALUES ('Digital', 1, 'Дверь', true, 2, 'Открыта', 'Закрыта');                                                                               -- 7
INSERT INTO sensors (sensor_type, object_id, name, visible) VALUES ('ExternalPower', 2, 'Питание', true);                                       -- 8
INSERT INTO sensors (sensor_type, object_id, name, visible, min_fuel_drain_value, min_fuel_drain_rate, min_fuel_up_value, min_fuel_up_rate,
  minimum_stay_timeout, detect_fuel_filling_only_while_stopped, detect_fuel_theft_in_motion, separate_thefts_timeout)
  VALUES ('TotalVolumeOfFuel', 1, 'Всего топлива', true, -10, -1, 10, 1, 300, true, false, 600);                                               -- 9
INSERT INTO total_fuel_sensor_items VALUES (9, 2);
INSERT INTO calibration_points (sensor_id, raw_value, value) VALUES (2, 0, 0), (2, 4095, 400), (6, 0, 0), (6, 4095, 10);

-- readings of unit 1: engine on 07:55-09:05 and 10:25-11:35 (channel 1), door open at the warehouse (channel 2)
INSERT INTO digital_inputs (equipment_id, channel, record_time, value) SELECT 1, 1, current_date - 1 + x.t, x.v FROM (VALUES
  (time '06:00', false), (time '07:55', true), (time '09:05', false), (time '10:25', true), (time '11:35', false)) x(t, v);
INSERT INTO digital_inputs (equipment_id, channel, record_time, value) SELECT 1, 2, current_date - 1 + x.t, x.v FROM (VALUES
  (time '06:00', false), (time '09:10', true), (time '10:15', false)) x(t, v);
-- fuel level every 5 min: burns 0.5 l/min while moving, refuelled by 150 l at 09:30; raw = litres * 4095 / 400
INSERT INTO lls_values (equipment_id, address, record_time, value, temperature)
SELECT 1, 1, p.record_time, round(lit * 4095 / 400)::int, 12 FROM (
  SELECT record_time, 250 - 0.5 * count(*) FILTER (WHERE speed > 0) OVER (ORDER BY record_time)
         + CASE WHEN record_time >= current_date - 1 + time '09:30' THEN 150 ELSE 0 END AS lit
    FROM positions WHERE equipment_id = 1) p
WHERE extract(minute FROM p.record_time)::int % 5 = 0;
-- flow counter (pulses, 100 per litre), pressure ADC, temperatures, voltages every 10 min
INSERT INTO counter_values (equipment_id, channel, record_time, value)
SELECT 1, 1, record_time, 500000 + 50 * count(*) FILTER (WHERE speed > 0) OVER (ORDER BY record_time) FROM positions WHERE equipment_id = 1;
DELETE FROM counter_values WHERE extract(minute FROM record_time)::int % 5 <> 0;
INSERT INTO adc_values (equipment_id, address, record_time, value)
SELECT 1, 2, record_time, CASE WHEN speed > 0 THEN 2000 + speed * 10 ELSE 400 END FROM positions WHERE equipment_id = 1 AND extract(minute FROM record_time)::int % 10 = 0;
INSERT INTO temperatures (equipment_id, number, record_time, value)
SELECT 1, 1, t, -18 + 2 * sin(extract(epoch FROM t) / 3600) FROM generate_series(current_date - 1 + time '06:00', current_date - 1 + time '20:00', '10 minutes') t;
INSERT INTO power_supply (equipment_id, record_time, supply_voltage, battery_voltage)
SELECT eq, t, CASE WHEN t::time BETWEEN '08:00' AND '11:30' THEN 27800 ELSE 24600 END, 4100
  FROM generate_series(current_date - 1 + time '06:00', current_date - 1 + time '20:00', '10 minutes') t, generate_series(1, 2) eq;
INSERT INTO connection_states (equipment_id, record_time, state) VALUES (1, current_date - 1 + time '08:45', 0), (1, current_date - 1 + time '08:50', 1);
INSERT INTO navigation_states (equipment_id, record_time, state) VALUES (2, current_date - 1 + time '09:00', 0), (2, current_date - 1 + time '09:04', 1);
INSERT INTO power_supply_states (equipment_id, record_time, state) VALUES (1, current_date - 1 + time '06:00', 3), (1, current_date - 1 + time '19:00', 2);

-- ship readings behind the day-by-day reports: hourly engine hours, consumption, rpm, distance (nm), speed
INSERT INTO report_readings (equipment_id, record_time, key, value)
SELECT 3, current_date - 1 + h * interval '1 hour', k.key,
  CASE WHEN h BETWEEN 8 AND 17 THEN k.run ELSE k.idle END
FROM generate_series(0, 23) h, (VALUES
  ('run_hours', 1.0, 0.0), ('distance', 8.0, 0.0), ('avg_speed', 8.0, 0.0), ('me1_run_hours', 1.0, 0.0), ('me2_run_hours', 1.0, 0.0),
  ('me1_avg_rpm', 720.0, 0.0), ('me2_avg_rpm', 715.0, 0.0), ('me1_fc', 45.0, 0.0), ('me2_fc', 44.0, 0.0), ('ae_calc_fc', 6.0, 6.0),
  ('boiler_calc_fc', 2.0, 1.0), ('ae1_run_hours', 1.0, 1.0), ('ae1_calc_fc', 6.0, 6.0), ('ae1_eec', 40.0, 35.0),
  ('underway', 1.0, 0.0), ('at_anchor', 0.0, 1.0), ('idling', 0.0, 0.0), ('engine_hours', 1.0, 0.0), ('fuel_consumption', 45.0, 0.0),
  ('engine_average_speed', 720.0, 0.0), ('engine_max_speed', 760.0, 0.0),
  ('me.hours.1', 1.0, 0.0), ('me.fc.calc.1', 45.0, 0.0), ('ae.hours.1', 1.0, 1.0), ('ae.fc.calc.1', 6.0, 6.0), ('boiler.hours', 1.0, 0.5),
  ('boiler.fc.calc', 2.0, 1.0)) k(key, run, idle)
WHERE CASE WHEN h BETWEEN 8 AND 17 THEN k.run ELSE k.idle END <> 0;

-- fuel: a policy, cards in the group, refuellings this week
INSERT INTO fuel_policies (account_id, policy_name, max_liters_per_tx, week_liters, month_liters, allow_days_bitmap, allow_hours_bitmap)
VALUES (1, 'Стандарт', 200, 500, 2000, 31, 16777215);
INSERT INTO fuel_cards (account_id, group_id, policy_id, provider_type, card_number, equipment_id, driver_id, description) VALUES
  (1, 7, 1, 'Rosneft', '7000000000000001', 1, 1, 'Карта КамАЗа'),
  (1, 7, 1, 'Lukoil', '7000000000000002', 2, 2, 'Карта ГАЗели');
INSERT INTO fuel_cards (account_id, group_id, policy_id, card_number, blocked_at) VALUES (1, 7, NULL, '7000000000000003', now() - interval '1 day');
INSERT INTO fuel_events (account_id, group_id, event_kind, fuel_card_id, equipment_id, driver_id, event_time, event_payload) VALUES
  (1, 7, 2, 1, 1, 1, now() - interval '2 hours', '{"card_number":"7000000000000001","volume":150.0,"price":55.2,"amount":8280.0,"pos_name":"АЗС №1","product":"ДТ"}'),
  (1, 7, 3, 2, 2, 2, now() - interval '1 hour', '{"card_number":"7000000000000002","volume":40.5,"description":"Ручная заправка"}');
