-- Stand-in for the game server's database: tables the admin tool reads, and a few seed rows.
-- Parameters bound by the server: $avatar (file:// address of avatar.png), $now (ms since 1970-01-01 07:00), $day (today).
CREATE TABLE IF NOT EXISTS user (
  id_user INTEGER PRIMARY KEY AUTOINCREMENT,
  name_user TEXT NOT NULL UNIQUE,
  money_user BIGINT NOT NULL DEFAULT 0,
  url_avatar TEXT NOT NULL DEFAULT '',
  money_put_card BIGINT NOT NULL DEFAULT 0,
  money_iap BIGINT NOT NULL DEFAULT 0,
  money_get_card BIGINT NOT NULL DEFAULT 0,
  type_login INT NOT NULL DEFAULT 1,
  time_create BIGINT NOT NULL DEFAULT 0,
  login_day INT NOT NULL DEFAULT 0,
  count_consecutive INT NOT NULL DEFAULT 0,
  ads_day INT NOT NULL DEFAULT 0,
  num_ads INT NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS transation (
  id_transaction INTEGER PRIMARY KEY AUTOINCREMENT,
  id_user INT NOT NULL,
  description TEXT NOT NULL DEFAULT '',
  date_transaction BIGINT NOT NULL,
  money_old BIGINT NOT NULL,
  money_new BIGINT NOT NULL
);
CREATE TABLE IF NOT EXISTS iap_request (
  id_transaction TEXT PRIMARY KEY,
  id_user INT NOT NULL,
  id_product_iap TEXT NOT NULL,
  time_create BIGINT NOT NULL,
  time_success BIGINT NOT NULL DEFAULT 0,
  state_iap INT NOT NULL DEFAULT 0,
  data TEXT NOT NULL DEFAULT ''
);
INSERT OR IGNORE INTO user (id_user, name_user, money_user, url_avatar, money_put_card, money_iap, money_get_card, time_create, login_day, count_consecutive) VALUES
  (1001, 'minh', 250000, $avatar, 50000, 20000, 50000, $now - 864000000, $day - 1, 3),
  (1002, 'lan', 8000, $avatar, 0, 0, 0, $now - 432000000, 0, 0),
  (1003, 'hung', 1200000, $avatar, 200000, 120000, 0, $now - 2592000000, $day - 1, 9);
INSERT OR IGNORE INTO transation (id_transaction, id_user, description, date_transaction, money_old, money_new) VALUES
  (1, 1001, 'Nạp thẻ Viettel 50.000', $now - 172800000, 200000, 250000),
  (2, 1003, 'Mua gói IAP coin_100k', $now - 86400000, 1080000, 1200000);
INSERT OR IGNORE INTO iap_request (id_transaction, id_user, id_product_iap, time_create, time_success, state_iap, data) VALUES
  ('IAP-1003-seed', 1003, 'coin_100k', $now - 86400000, $now - 86399000, 1, 'seed-receipt');
