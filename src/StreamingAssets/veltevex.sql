-- VELTEVEX master database: the 31 master tables as sqlite-net makes them, and their rows (English texts only).

CREATE TABLE "achievement" ("achievement_id" integer primary key autoincrement not null, "achievement_type" varchar, "amount" integer, "reward_currency_type" varchar, "reward_currency_amount" integer, "icon" varchar);
INSERT INTO "achievement" ("achievement_id", "achievement_type", "amount", "reward_currency_type", "reward_currency_amount", "icon") VALUES
(1, 'SummonCount', 10, 'Gem', 10, 'icon_achievement_1'),
(2, 'CompleteWave', 10, 'Gem', 10, 'icon_achievement_2'),
(3, 'KillEnemy', 100, 'Gem', 10, 'icon_achievement_3'),
(4, 'WatchVideo', 3, 'Gem', 10, 'icon_achievement_4');

-- bonus: Bonusman rewards, one per bonus type (never the same twice in a row: at least two non-event rows). Buffs: base_amount 1 = x2 for wave_count waves.
CREATE TABLE "bonus" ("bonus_id" integer primary key autoincrement not null, "bonus_type" varchar, "base_amount" integer, "factor" float, "wave_count" integer, "duration" integer, "weight" integer, "event_only" integer);
INSERT INTO "bonus" ("bonus_id", "bonus_type", "base_amount", "factor", "wave_count", "duration", "weight", "event_only") VALUES
(1, 'Coin', 100, 0.1, 0, 0, 10, 0),
(2, 'Gem', 5, 0, 0, 0, 10, 0),
(3, 'Orb', 50, 0, 0, 0, 10, 0),
(4, 'DamageBuff', 1, 0, 3, 0, 10, 0),
(5, 'EarnCoinBuff', 1, 0, 3, 0, 10, 0),
(6, 'Stone', 3, 0, 0, 0, 10, 1);

CREATE TABLE "enemy" ("enemy_id" integer primary key autoincrement not null, "order" integer, "enemy_type" varchar, "icon" varchar, "element" varchar, "display_type" varchar);
INSERT INTO "enemy" ("enemy_id", "order", "enemy_type", "icon", "element", "display_type") VALUES
(1, 1, 'Small', 'enemy_1', 'Normal', 'Common'),
(2, 2, 'MiddleLong', 'enemy_2', 'Fire', 'Common'),
(3, 3, 'Hero', 'enemy_3', 'Normal', 'Hero'),
(4, 4, 'StaticHero', 'enemy_4', 'Normal', 'Hero'),
(5, 5, 'ElementBoss', 'enemy_5', 'Normal', 'Hero'),
(6, 6, 'Special', 'enemy_6', 'Normal', 'Special'),
(44, 7, 'Ultra', 'enemy_44', 'Normal', 'Knomes');

-- enemy_skill: The element maps' static hero removes towers at the end of waves 1-2 (standby_speed 0: no periodic cast).
CREATE TABLE "enemy_skill" ("enemy_skill_id" integer primary key autoincrement not null, "enemy_id" integer, "icon" varchar, "enemy_skill_type" varchar, "standby_speed" float, "speed" float, "range" float, "amount" float, "impact_radius" float, "duration" integer, "hidden_skill" integer);
INSERT INTO "enemy_skill" ("enemy_skill_id", "enemy_id", "icon", "enemy_skill_type", "standby_speed", "speed", "range", "amount", "impact_radius", "duration", "hidden_skill") VALUES
(1, 4, 'icon_enemy_skill_1', 'RemoveTower', 0, 1, 0, 0, 0, 0, 0);

CREATE TABLE "enemy_text" ("enemy_text_id" integer primary key autoincrement not null, "enemy_id" integer, "enemy_text_type" varchar, "text_en" varchar, "text_zhtw" varchar, "text_zhcn" varchar, "text_fr" varchar, "text_ptbr" varchar, "text_jp" varchar, "text_kr" varchar);
CREATE INDEX "enemy_text_enemy_id" on "enemy_text"("enemy_id");
CREATE INDEX "enemy_text_enemy_text_type" on "enemy_text"("enemy_text_type");
INSERT INTO "enemy_text" ("enemy_text_id", "enemy_id", "enemy_text_type", "text_en", "text_zhtw", "text_zhcn", "text_fr", "text_ptbr", "text_jp", "text_kr") VALUES
(1, 1, 'Name', 'Blob', '', '', '', '', '', ''),
(2, 1, 'Description', 'A small blob that nibbles at obstacles.', '', '', '', '', '', ''),
(3, 1, 'HealthText', 'Low', '', '', '', '', '', ''),
(4, 1, 'DefenceText', 'None', '', '', '', '', '', ''),
(5, 1, 'MovementSpeedText', 'Normal', '', '', '', '', '', ''),
(6, 2, 'Name', 'Elementi', '', '', '', '', '', ''),
(7, 2, 'Description', 'A fire spirit summoned by the Archmage.', '', '', '', '', '', ''),
(8, 2, 'HealthText', 'Medium', '', '', '', '', '', ''),
(9, 2, 'DefenceText', 'None', '', '', '', '', '', ''),
(10, 2, 'MovementSpeedText', 'Slow', '', '', '', '', '', ''),
(11, 3, 'Name', 'Ogre Chief', '', '', '', '', '', ''),
(12, 3, 'Description', 'The boss of the plains. Drops orbs.', '', '', '', '', '', ''),
(13, 3, 'HealthText', 'High', '', '', '', '', '', ''),
(14, 3, 'DefenceText', 'None', '', '', '', '', '', ''),
(15, 3, 'MovementSpeedText', 'Slow', '', '', '', '', '', ''),
(16, 4, 'Name', 'Archmage', '', '', '', '', '', ''),
(17, 4, 'Description', 'Casts a spell that makes towers vanish.', '', '', '', '', '', ''),
(18, 4, 'HealthText', 'None', '', '', '', '', '', ''),
(19, 4, 'DefenceText', 'None', '', '', '', '', '', ''),
(20, 4, 'MovementSpeedText', 'Slow', '', '', '', '', '', ''),
(21, 5, 'Name', 'Elementus', '', '', '', '', '', ''),
(22, 5, 'Description', 'Changes element as it walks. Beat it with the right skills.', '', '', '', '', '', ''),
(23, 5, 'HealthText', 'Very high', '', '', '', '', '', ''),
(24, 5, 'DefenceText', 'None', '', '', '', '', '', ''),
(25, 5, 'MovementSpeedText', 'Very slow', '', '', '', '', '', ''),
(26, 6, 'Name', 'Treasure Goblin', '', '', '', '', '', ''),
(27, 6, 'Description', 'Runs past with loot. Catch it before it leaves.', '', '', '', '', '', ''),
(28, 6, 'HealthText', 'Medium', '', '', '', '', '', ''),
(29, 6, 'DefenceText', 'None', '', '', '', '', '', ''),
(30, 6, 'MovementSpeedText', 'Fast', '', '', '', '', '', ''),
(31, 44, 'Name', 'Knome', '', '', '', '', '', ''),
(32, 44, 'Description', 'Appears during events and drops event stones.', '', '', '', '', '', ''),
(33, 44, 'HealthText', 'Low', '', '', '', '', '', ''),
(34, 44, 'DefenceText', 'None', '', '', '', '', '', ''),
(35, 44, 'MovementSpeedText', 'Fast', '', '', '', '', '', ''),
(36, 4, 'EnemySkillName', 'Vanish', '', '', '', '', '', ''),
(37, 4, 'EnemySkillDescription', 'Makes some of your towers disappear.', '', '', '', '', '', '');

-- enemy_wave: One row per (map, wave, enemy) of each sequence, plus the event enemy 44 (Ultra) on every wave. Static hero 4 walks in (StandbyTransitionIn), hero 3 attacks from HeroSpot (StandbyAttack).
CREATE TABLE "enemy_wave" ("enemy_wave_id" integer primary key autoincrement not null, "map_id" integer, "wave" integer, "enemy_type" varchar, "enemy_id" integer, "summoner_id" integer, "summon_weight" integer, "health" integer, "defence" float, "movement_speed" integer, "attack" integer, "speed" float, "range" float, "hero_action_type" varchar, "coin_drop_amount" integer, "orb_drop_chance" float, "orb_drop_amount" integer, "gem_drop_chance" float, "power_stone_drop" integer);
CREATE INDEX "enemy_wave_map_id" on "enemy_wave"("map_id");
CREATE INDEX "enemy_wave_wave" on "enemy_wave"("wave");
INSERT INTO "enemy_wave" ("enemy_wave_id", "map_id", "wave", "enemy_type", "enemy_id", "summoner_id", "summon_weight", "health", "defence", "movement_speed", "attack", "speed", "range", "hero_action_type", "coin_drop_amount", "orb_drop_chance", "orb_drop_amount", "gem_drop_chance", "power_stone_drop") VALUES
(1, 1, 1, 'Small', 1, 0, 0, 20, 0, 100, 10, 0.5, 1, '', 5, 0.1, 5, 0.02, 0),
(2, 1, 1, 'Ultra', 44, 0, 0, 60, 0, 150, 0, 0, 0, '', 0, 0, 0, 0, 0),
(3, 1, 2, 'Small', 1, 0, 0, 30, 0, 100, 10, 0.5, 1, '', 5, 0.1, 5, 0.02, 0),
(4, 1, 2, 'Ultra', 44, 0, 0, 60, 0, 150, 0, 0, 0, '', 0, 0, 0, 0, 0),
(5, 1, 3, 'Small', 1, 0, 0, 40, 0, 100, 10, 0.5, 1, '', 5, 0.1, 5, 0.02, 0),
(6, 1, 3, 'Ultra', 44, 0, 0, 60, 0, 150, 0, 0, 0, '', 0, 0, 0, 0, 0),
(7, 1, 4, 'Small', 1, 0, 0, 50, 0, 100, 10, 0.5, 1, '', 5, 0.1, 5, 0.02, 0),
(8, 1, 4, 'Ultra', 44, 0, 0, 60, 0, 150, 0, 0, 0, '', 0, 0, 0, 0, 0),
(9, 1, 5, 'Small', 1, 0, 0, 60, 0, 100, 10, 0.5, 1, '', 5, 0.1, 5, 0.02, 0),
(10, 1, 5, 'Ultra', 44, 0, 0, 60, 0, 150, 0, 0, 0, '', 0, 0, 0, 0, 0),
(11, 1, 6, 'Small', 1, 0, 0, 70, 0, 100, 10, 0.5, 1, '', 5, 0.1, 5, 0.02, 0),
(12, 1, 6, 'Ultra', 44, 0, 0, 60, 0, 150, 0, 0, 0, '', 0, 0, 0, 0, 0),
(13, 1, 7, 'Small', 1, 0, 0, 80, 0, 100, 10, 0.5, 1, '', 5, 0.1, 5, 0.02, 0),
(14, 1, 7, 'Special', 6, 0, 0, 100, 0, 120, 0, 0, 0, '', 20, 1, 10, 0.2, 0),
(15, 1, 7, 'Ultra', 44, 0, 0, 60, 0, 150, 0, 0, 0, '', 0, 0, 0, 0, 0),
(16, 1, 8, 'Small', 1, 0, 0, 90, 0, 100, 10, 0.5, 1, '', 5, 0.1, 5, 0.02, 0),
(17, 1, 8, 'Ultra', 44, 0, 0, 60, 0, 150, 0, 0, 0, '', 0, 0, 0, 0, 0),
(18, 1, 9, 'Small', 1, 0, 0, 100, 0, 100, 10, 0.5, 1, '', 5, 0.1, 5, 0.02, 0),
(19, 1, 9, 'Ultra', 44, 0, 0, 60, 0, 150, 0, 0, 0, '', 0, 0, 0, 0, 0),
(20, 1, 10, 'Small', 1, 0, 0, 110, 0, 100, 10, 0.5, 1, '', 5, 0.1, 5, 0.02, 0),
(21, 1, 10, 'Ultra', 44, 0, 0, 60, 0, 150, 0, 0, 0, '', 0, 0, 0, 0, 0),
(22, 1, 11, 'Small', 1, 0, 0, 120, 0, 100, 10, 0.5, 1, '', 5, 0.1, 5, 0.02, 0),
(23, 1, 11, 'Ultra', 44, 0, 0, 60, 0, 150, 0, 0, 0, '', 0, 0, 0, 0, 0),
(24, 1, 12, 'Small', 1, 0, 0, 130, 0, 100, 10, 0.5, 1, '', 5, 0.1, 5, 0.02, 0),
(25, 1, 12, 'Ultra', 44, 0, 0, 60, 0, 150, 0, 0, 0, '', 0, 0, 0, 0, 0),
(26, 1, 13, 'Small', 1, 0, 0, 140, 0, 100, 10, 0.5, 1, '', 5, 0.1, 5, 0.02, 0),
(27, 1, 13, 'Ultra', 44, 0, 0, 60, 0, 150, 0, 0, 0, '', 0, 0, 0, 0, 0),
(28, 1, 14, 'Small', 1, 0, 0, 150, 0, 100, 10, 0.5, 1, '', 5, 0.1, 5, 0.02, 0),
(29, 1, 14, 'Ultra', 44, 0, 0, 60, 0, 150, 0, 0, 0, '', 0, 0, 0, 0, 0),
(30, 1, 15, 'Small', 1, 0, 0, 160, 0, 100, 10, 0.5, 1, '', 5, 0.1, 5, 0.02, 0),
(31, 1, 15, 'Ultra', 44, 0, 0, 60, 0, 150, 0, 0, 0, '', 0, 0, 0, 0, 0),
(32, 1, 16, 'Small', 1, 0, 0, 170, 0, 100, 10, 0.5, 1, '', 5, 0.1, 5, 0.02, 0),
(33, 1, 16, 'Hero', 3, 0, 0, 400, 0, 60, 0, 0, 0, 'StandbyAttack', 50, 1, 20, 0.5, 0),
(34, 1, 16, 'Ultra', 44, 0, 0, 60, 0, 150, 0, 0, 0, '', 0, 0, 0, 0, 0),
(35, 2, 1, 'Small', 1, 0, 0, 120, 0, 100, 10, 0.5, 1, '', 5, 0.1, 5, 0.02, 0),
(36, 2, 1, 'Hero', 3, 0, 0, 1200, 0, 60, 0, 0, 0, 'StandbyAttack', 50, 1, 20, 0.5, 0),
(37, 2, 1, 'Ultra', 44, 0, 0, 120, 0, 150, 0, 0, 0, '', 0, 0, 0, 0, 0),
(38, 3, 1, 'Small', 1, 0, 0, 60, 0, 100, 10, 0.5, 1, '', 5, 0.1, 5, 0.02, 0),
(39, 3, 1, 'Hero', 3, 0, 0, 600, 0, 60, 0, 0, 0, 'StandbyAttack', 50, 1, 20, 0.5, 0),
(40, 3, 1, 'Ultra', 44, 0, 0, 60, 0, 150, 0, 0, 0, '', 0, 0, 0, 0, 0),
(41, 4, 1, 'Small', 1, 0, 0, 120, 0, 100, 10, 0.5, 1, '', 5, 0.1, 5, 0.02, 0),
(42, 4, 1, 'Hero', 3, 0, 0, 1200, 0, 60, 0, 0, 0, 'StandbyAttack', 50, 1, 20, 0.5, 0),
(43, 4, 1, 'Ultra', 44, 0, 0, 120, 0, 150, 0, 0, 0, '', 0, 0, 0, 0, 0),
(44, 5, 1, 'Small', 1, 0, 0, 60, 0, 100, 10, 0.5, 1, '', 5, 0.1, 5, 0.02, 0),
(45, 5, 1, 'Hero', 3, 0, 0, 600, 0, 60, 0, 0, 0, 'StandbyAttack', 50, 1, 20, 0.5, 0),
(46, 5, 1, 'Ultra', 44, 0, 0, 60, 0, 150, 0, 0, 0, '', 0, 0, 0, 0, 0),
(47, 6, 1, 'Small', 1, 0, 0, 120, 0, 100, 10, 0.5, 1, '', 5, 0.1, 5, 0.02, 0),
(48, 6, 1, 'Hero', 3, 0, 0, 1200, 0, 60, 0, 0, 0, 'StandbyAttack', 50, 1, 20, 0.5, 0),
(49, 6, 1, 'Ultra', 44, 0, 0, 120, 0, 150, 0, 0, 0, '', 0, 0, 0, 0, 0),
(50, 7, 1, 'StaticHero', 4, 0, 0, 1, 0, 100, 0, 0, 0, 'StandbyTransitionIn', 0, 0, 0, 0, 0),
(51, 7, 1, 'MiddleLong', 2, 0, 0, 200, 0, 60, 0, 0, 0, '', 10, 0, 0, 0, 1),
(52, 7, 1, 'Ultra', 44, 0, 0, 60, 0, 150, 0, 0, 0, '', 0, 0, 0, 0, 0),
(53, 7, 2, 'StaticHero', 4, 0, 0, 1, 0, 100, 0, 0, 0, 'StandbyTransitionIn', 0, 0, 0, 0, 0),
(54, 7, 2, 'MiddleLong', 2, 0, 0, 250, 0, 60, 0, 0, 0, '', 10, 0, 0, 0, 1),
(55, 7, 2, 'Ultra', 44, 0, 0, 60, 0, 150, 0, 0, 0, '', 0, 0, 0, 0, 0),
(56, 7, 3, 'StaticHero', 4, 0, 0, 1, 0, 100, 0, 0, 0, 'StandbyTransitionIn', 0, 0, 0, 0, 0),
(57, 7, 3, 'ElementBoss', 5, 0, 0, 3000, 0, 40, 0, 0, 0, '', 100, 0, 0, 0, 5),
(58, 7, 3, 'Ultra', 44, 0, 0, 60, 0, 150, 0, 0, 0, '', 0, 0, 0, 0, 0),
(59, 8, 1, 'StaticHero', 4, 0, 0, 1, 0, 100, 0, 0, 0, 'StandbyTransitionIn', 0, 0, 0, 0, 0),
(60, 8, 1, 'MiddleLong', 2, 0, 0, 400, 0, 60, 0, 0, 0, '', 10, 0, 0, 0, 1),
(61, 8, 1, 'Ultra', 44, 0, 0, 120, 0, 150, 0, 0, 0, '', 0, 0, 0, 0, 0),
(62, 8, 2, 'StaticHero', 4, 0, 0, 1, 0, 100, 0, 0, 0, 'StandbyTransitionIn', 0, 0, 0, 0, 0),
(63, 8, 2, 'MiddleLong', 2, 0, 0, 500, 0, 60, 0, 0, 0, '', 10, 0, 0, 0, 1),
(64, 8, 2, 'Ultra', 44, 0, 0, 120, 0, 150, 0, 0, 0, '', 0, 0, 0, 0, 0),
(65, 8, 3, 'StaticHero', 4, 0, 0, 1, 0, 100, 0, 0, 0, 'StandbyTransitionIn', 0, 0, 0, 0, 0),
(66, 8, 3, 'ElementBoss', 5, 0, 0, 6000, 0, 40, 0, 0, 0, '', 100, 0, 0, 0, 5),
(67, 8, 3, 'Ultra', 44, 0, 0, 120, 0, 150, 0, 0, 0, '', 0, 0, 0, 0, 0);

-- event: Event 1: the server event id the event service reports. Ultra tower 33, enemy 44, rate type 1 (ultra_enemy_rate, one row per map).
CREATE TABLE "event" ("event_id" integer primary key not null, "tower_id" integer, "enemy_id" integer, "enemy_rate_type" integer);
INSERT INTO "event" ("event_id", "tower_id", "enemy_id", "enemy_rate_type") VALUES
(1, 33, 44, 1);

CREATE TABLE "final_attack_damage" ("level" integer primary key not null, "ice_skill_level" integer, "damage" integer);

-- general_config: Keys named through Business.GeneralConfig constants are spelled as the constant names. None may be 0: rare unlock wave, gacha costs, power stone costs and multiplier, slot multipliers.
CREATE TABLE "general_config" ("general_config_id" integer primary key autoincrement not null, "key" varchar, "value" float);
INSERT INTO "general_config" ("general_config_id", "key", "value") VALUES
(1, 'DefenceUpperBound', 0.8),
(2, 'FreeRetryCooldown', 300),
(3, 'GachaGem', 30),
(4, 'GachaOrb', 100),
(5, 'OrbGachaRareUnlockWave', 6),
(6, 'PowerStoneIncrementalCost', 5),
(7, 'PowerStoneInitialCost', 10),
(8, 'RetryBonusAmount', 0.2),
(9, 'RetryBonusWaveCount', 3),
(10, 'SlotsDamageMultiplierBad', 0.5),
(11, 'SlotsDamageMultiplierGood', 2),
(12, 'SlotsDamageMultiplierSame', 1),
(13, 'DuplicateCoinCommon', 50),
(14, 'DuplicateCoinRare', 200),
(15, 'DuplicateCoinEpic', 500),
(16, 'DuplicateCoinLegendary', 1000),
(17, 'GemGachaUniqueCount', 3),
(18, 'OrbGachaUniqueCount', 5),
(19, 'PowerStoneMaxLevel', 10),
(20, 'PowerStoneMultiplier', 1.1),
(21, 'RemoveTowerMin', 1),
(22, 'RemoveTowerMax', 2),
(23, 'RemoveTowerAdvMin', 2),
(24, 'RemoveTowerAdvMax', 3);

-- initial_config: Orbs pay the two tutorial pulls (2 x GachaOrb), coins one tower upgrade (tower_upgrade Attack level 2).
CREATE TABLE "initial_config" ("initial_config_id" integer primary key autoincrement not null, "initial_coin" integer, "initial_gem" integer, "initial_orb" integer);
INSERT INTO "initial_config" ("initial_config_id", "initial_coin", "initial_gem", "initial_orb") VALUES
(1, 100, 50, 200);

-- map: Groups 1-4, Normal and Hard each (SelectMapPanelView builds groups 1-4). Group 3 Insane, group 4 Element.
CREATE TABLE "map" ("map_id" integer primary key autoincrement not null, "map_group_id" integer, "map_level" varchar, "unlock_map_id" integer, "map_type" varchar, "boss_enemy_id" integer, "reward_tower_id" integer, "map_image" varchar);
INSERT INTO "map" ("map_id", "map_group_id", "map_level", "unlock_map_id", "map_type", "boss_enemy_id", "reward_tower_id", "map_image") VALUES
(1, 1, 'Normal', 0, 'Normal', 3, 25, 'map_1'),
(2, 1, 'Hard', 1, 'Normal', 3, 27, 'map_2'),
(3, 2, 'Normal', 1, 'Normal', 3, 25, 'map_3'),
(4, 2, 'Hard', 3, 'Normal', 3, 27, 'map_4'),
(5, 3, 'Normal', 3, 'Insane', 3, 25, 'map_5'),
(6, 3, 'Hard', 5, 'Insane', 3, 27, 'map_6'),
(7, 4, 'Normal', 1, 'Element', 5, 25, 'map_7'),
(8, 4, 'Hard', 7, 'Element', 5, 27, 'map_8');

-- obstacle: One per ObstacleView, slot = the grid number its GameObject name ends with.
CREATE TABLE "obstacle" ("obstacle_id" integer primary key autoincrement not null, "slot" integer, "health" integer);
CREATE INDEX "obstacle_slot" on "obstacle"("slot");
INSERT INTO "obstacle" ("obstacle_id", "slot", "health") VALUES
(1, 6, 100),
(2, 7, 100),
(3, 10, 100),
(4, 11, 100);

CREATE TABLE "other_text" ("other_text_id" integer primary key autoincrement not null, "other_text_type" varchar, "reference_id" integer, "text_en" varchar, "text_zhtw" varchar, "text_zhcn" varchar, "text_fr" varchar, "text_ptbr" varchar, "text_jp" varchar, "text_kr" varchar);
CREATE INDEX "other_text_other_text_type" on "other_text"("other_text_type");
CREATE INDEX "other_text_reference_id" on "other_text"("reference_id");
INSERT INTO "other_text" ("other_text_id", "other_text_type", "reference_id", "text_en", "text_zhtw", "text_zhcn", "text_fr", "text_ptbr", "text_jp", "text_kr") VALUES
(1, 'PlayerSkillName', 2, 'Fireball', '', '', '', '', '', ''),
(2, 'PlayerSkillDescription', 2, 'Throws a fireball that deals [AMOUNT] damage. Cooldown [COOLDOWN]s.', '', '', '', '', '', ''),
(3, 'PlayerSkillName', 3, 'Frost Nova', '', '', '', '', '', ''),
(4, 'PlayerSkillDescription', 3, 'Freezes enemies for [DURATION]s and deals [AMOUNT] damage. Cooldown [COOLDOWN]s.', '', '', '', '', '', ''),
(5, 'PlayerSkillName', 4, 'Sharp Towers', '', '', '', '', '', ''),
(6, 'PlayerSkillDescription', 4, 'Towers deal [AMOUNT_PERCENTAGE]% more damage.', '', '', '', '', '', ''),
(7, 'PlayerSkillName', 5, 'Quick Towers', '', '', '', '', '', ''),
(8, 'PlayerSkillDescription', 5, 'Towers attack [AMOUNT_PERCENTAGE]% faster.', '', '', '', '', '', ''),
(9, 'PlayerSkillName', 7, 'Gem Luck', '', '', '', '', '', ''),
(10, 'PlayerSkillDescription', 7, 'Gem drop chance +[AMOUNT_PERCENTAGE]%.', '', '', '', '', '', ''),
(11, 'PlayerSkillName', 8, 'Slow', '', '', '', '', '', ''),
(12, 'PlayerSkillDescription', 8, 'Slows enemies by [AMOUNT_PERCENTAGE]% for [DURATION]s. Cooldown [COOLDOWN]s.', '', '', '', '', '', ''),
(13, 'PlayerSkillName', 9, 'Weaken', '', '', '', '', '', ''),
(14, 'PlayerSkillDescription', 9, 'Lowers enemy defence by [AMOUNT_PERCENTAGE]% for [DURATION]s. Cooldown [COOLDOWN]s.', '', '', '', '', '', ''),
(15, 'PlayerSkillName', 12, 'Gem Towers', '', '', '', '', '', ''),
(16, 'PlayerSkillDescription', 12, 'Towers deal [AMOUNT_PERCENTAGE]% more damage.', '', '', '', '', '', ''),
(17, 'PlayerSkillName', 13, 'Gem Speed', '', '', '', '', '', ''),
(18, 'PlayerSkillDescription', 13, 'Towers attack [AMOUNT_PERCENTAGE]% faster.', '', '', '', '', '', ''),
(19, 'PlayerSkillName', 14, 'Double Damage', '', '', '', '', '', ''),
(20, 'PlayerSkillDescription', 14, 'Towers deal double damage.', '', '', '', '', '', ''),
(21, 'PlayerSkillName', 15, 'Double Coins', '', '', '', '', '', ''),
(22, 'PlayerSkillDescription', 15, 'Enemies drop double coins.', '', '', '', '', '', ''),
(23, 'PlayerSkillName', 16, 'Thunder', '', '', '', '', '', ''),
(24, 'PlayerSkillDescription', 16, 'Deals [AMOUNT] damage that ignores defence. Cooldown [COOLDOWN]s.', '', '', '', '', '', ''),
(25, 'PlayerSkillName', 17, 'Double Gems', '', '', '', '', '', ''),
(26, 'PlayerSkillDescription', 17, 'Enemies drop double gems.', '', '', '', '', '', ''),
(27, 'PlayerSkillName', 18, 'Sturdy Walls', '', '', '', '', '', ''),
(28, 'PlayerSkillDescription', 18, 'Obstacles have [AMOUNT] durability.', '', '', '', '', '', ''),
(29, 'PlayerSkillName', 19, 'Rebuild', '', '', '', '', '', ''),
(30, 'PlayerSkillDescription', 19, 'Restores all damaged obstacles.', '', '', '', '', '', ''),
(31, 'PlayerSkillName', 20, 'Fire Mastery', '', '', '', '', '', ''),
(32, 'PlayerSkillDescription', 20, 'Fire damage +[AMOUNT_PERCENTAGE]%.', '', '', '', '', '', ''),
(33, 'PlayerSkillName', 21, 'Lightning Mastery', '', '', '', '', '', ''),
(34, 'PlayerSkillDescription', 21, 'Lightning damage +[AMOUNT_PERCENTAGE]%.', '', '', '', '', '', ''),
(35, 'PlayerSkillName', 22, 'Ice Mastery', '', '', '', '', '', ''),
(36, 'PlayerSkillDescription', 22, 'Ice damage +[AMOUNT_PERCENTAGE]%.', '', '', '', '', '', ''),
(37, 'SalesmanOfferDescription', 1, 'Trade coins for gems.', '', '', '', '', '', ''),
(38, 'SalesmanOfferDialog', 1, 'Gems for your coins, friend?', '', '', '', '', '', ''),
(39, 'SalesmanOfferDescription', 2, 'Trade coins for orbs.', '', '', '', '', '', ''),
(40, 'SalesmanOfferDialog', 2, 'Orbs! Fresh orbs!', '', '', '', '', '', ''),
(41, 'SalesmanOfferDescription', 3, 'Trade coins for event stones.', '', '', '', '', '', ''),
(42, 'SalesmanOfferDialog', 3, 'Rare stones, only while the event lasts!', '', '', '', '', '', ''),
(43, 'BonusDescription', 1, 'Coins for your trouble.', '', '', '', '', '', ''),
(44, 'BonusDialog', 1, 'Watch a video and take these coins!', '', '', '', '', '', ''),
(45, 'BonusDescription', 2, 'A few shiny gems.', '', '', '', '', '', ''),
(46, 'BonusDialog', 2, 'Watch a video for free gems!', '', '', '', '', '', ''),
(47, 'BonusDescription', 3, 'A bag of orbs.', '', '', '', '', '', ''),
(48, 'BonusDialog', 3, 'Watch a video for free orbs!', '', '', '', '', '', ''),
(49, 'BonusDescription', 4, 'Double tower damage.', '', '', '', '', '', ''),
(50, 'BonusDialog', 4, 'Watch a video to power up your towers!', '', '', '', '', '', ''),
(51, 'BonusDescription', 5, 'Double coins from enemies.', '', '', '', '', '', ''),
(52, 'BonusDialog', 5, 'Watch a video to double your coins!', '', '', '', '', '', ''),
(53, 'BonusDescription', 6, 'Event stones.', '', '', '', '', '', ''),
(54, 'BonusDialog', 6, 'Watch a video for event stones!', '', '', '', '', '', ''),
(55, 'StoreProductName', 101, 'Coin Pack', '', '', '', '', '', ''),
(56, 'StoreProductName', 102, 'Gem Pack', '', '', '', '', '', ''),
(57, 'StoreProductName', 103, 'Orb Pack', '', '', '', '', '', ''),
(58, 'StoreProductName', 104, 'Power Stone Pack', '', '', '', '', '', ''),
(59, 'StoreProductName', 201, 'Treasure Package', '', '', '', '', '', ''),
(60, 'StoreProductName', 301, 'Starter Bundle', '', '', '', '', '', ''),
(61, 'StoreProductName', 302, 'Hero Bundle', '', '', '', '', '', ''),
(62, 'StoreProductName', 303, 'Legend Bundle', '', '', '', '', '', ''),
(63, 'StoreProductName', 401, 'Double Speed', '', '', '', '', '', ''),
(64, 'StoreProductDescription', 401, 'Play at double speed forever.', '', '', '', '', '', ''),
(65, 'StoreProductName', 305, 'Speedster Bundle', '', '', '', '', '', ''),
(66, 'StoreProductName', 306, 'Newcomer Bundle', '', '', '', '', '', ''),
(67, 'StoreProductName', 304, 'Seller Bundle', '', '', '', '', '', ''),
(68, 'StoreProductDescription', 304, 'Coins, gems and double speed, just for you!', '', '', '', '', '', ''),
(69, 'StoreProductName', 1001, 'Stone Pouch', '', '', '', '', '', ''),
(70, 'StoreProductName', 1002, 'Stone Chest', '', '', '', '', '', ''),
(71, 'AchievementName', 1, 'Summoner', '', '', '', '', '', ''),
(72, 'AchievementDescription', 1, 'Summon 10 tower pieces.', '', '', '', '', '', ''),
(73, 'AchievementName', 2, 'Defender', '', '', '', '', '', ''),
(74, 'AchievementDescription', 2, 'Clear 10 waves.', '', '', '', '', '', ''),
(75, 'AchievementName', 3, 'Slayer', '', '', '', '', '', ''),
(76, 'AchievementDescription', 3, 'Defeat 100 enemies.', '', '', '', '', '', ''),
(77, 'AchievementName', 4, 'Viewer', '', '', '', '', '', ''),
(78, 'AchievementDescription', 4, 'Watch 3 videos.', '', '', '', '', '', '');

-- player_skill: Skills 5, 7 and 13 are the old skills AppUpdateHandle refunds: disabled, level 1 not free so they stay at level 0.
CREATE TABLE "player_skill" ("player_skill_id" integer primary key autoincrement not null, "order" integer, "icon" varchar, "player_skill_type" varchar, "unlock_wave" integer, "disabled" integer);
INSERT INTO "player_skill" ("player_skill_id", "order", "icon", "player_skill_type", "unlock_wave", "disabled") VALUES
(2, 1, 'icon_skill_2', 'Active', 2, 0),
(3, 2, 'icon_skill_3', 'Active', 4, 0),
(4, 6, 'icon_skill_4', 'Passive', 3, 0),
(5, 16, 'icon_skill_5', 'Passive', 0, 1),
(7, 17, 'icon_skill_7', 'Passive', 0, 1),
(8, 4, 'icon_skill_8', 'Active', 9, 0),
(9, 5, 'icon_skill_9', 'Active', 12, 0),
(12, 7, 'icon_skill_12', 'Passive', 6, 0),
(13, 18, 'icon_skill_13', 'Passive', 0, 1),
(14, 8, 'icon_skill_14', 'Passive', 8, 0),
(15, 9, 'icon_skill_15', 'Passive', 5, 0),
(16, 3, 'icon_skill_16', 'Active', 7, 0),
(17, 10, 'icon_skill_17', 'Passive', 10, 0),
(18, 11, 'icon_skill_18', 'Passive', 0, 0),
(19, 12, 'icon_skill_19', 'Passive', 0, 0),
(20, 13, 'icon_skill_20', 'Passive', 0, 0),
(21, 14, 'icon_skill_21', 'Passive', 0, 0),
(22, 15, 'icon_skill_22', 'Passive', 0, 0);

-- player_skill_upgrade: A free level 1 starts the skill at level 1. Skill 18: amount = obstacle health. Skill 19: amount = gem cost of one use.
CREATE TABLE "player_skill_upgrade" ("player_skill_upgrade_id" integer primary key autoincrement not null, "player_skill_id" integer, "level" integer, "upgrade_currency_type" varchar, "upgrade_currency_amount" integer, "amount" float, "radius" float, "duration" float, "cooldown_time" integer);
CREATE INDEX "player_skill_upgrade_player_skill_id" on "player_skill_upgrade"("player_skill_id");
CREATE INDEX "player_skill_upgrade_level" on "player_skill_upgrade"("level");
INSERT INTO "player_skill_upgrade" ("player_skill_upgrade_id", "player_skill_id", "level", "upgrade_currency_type", "upgrade_currency_amount", "amount", "radius", "duration", "cooldown_time") VALUES
(1, 2, 1, 'Coin', 0, 50, 1.5, 0, 10),
(2, 2, 2, 'Coin', 200, 100, 1.5, 0, 10),
(3, 3, 1, 'Coin', 0, 10, 1.5, 3, 15),
(4, 3, 2, 'Coin', 400, 20, 1.5, 4, 15),
(5, 16, 1, 'Coin', 0, 80, 1.5, 0, 20),
(6, 16, 2, 'Coin', 600, 160, 1.5, 0, 20),
(7, 8, 1, 'Coin', 0, 0.3, 1.5, 5, 15),
(8, 8, 2, 'Coin', 500, 0.4, 1.5, 6, 15),
(9, 9, 1, 'Coin', 0, 0.2, 1.5, 5, 15),
(10, 9, 2, 'Coin', 500, 0.3, 1.5, 6, 15),
(11, 4, 1, 'Coin', 200, 0.1, 0, 0, 0),
(12, 4, 2, 'Coin', 500, 0.2, 0, 0, 0),
(13, 12, 1, 'Gem', 20, 0.2, 0, 0, 0),
(14, 12, 2, 'Gem', 50, 0.4, 0, 0, 0),
(15, 14, 1, 'Gem', 100, 2, 0, 0, 0),
(16, 15, 1, 'Gem', 100, 2, 0, 0, 0),
(17, 17, 1, 'Gem', 100, 2, 0, 0, 0),
(18, 18, 1, 'Coin', 0, 100, 0, 0, 0),
(19, 18, 2, 'Coin', 500, 200, 0, 0, 0),
(20, 19, 1, 'Gem', 0, 10, 0, 0, 0),
(21, 20, 1, 'PowerStone', 5, 0.2, 0, 0, 0),
(22, 20, 2, 'PowerStone', 10, 0.4, 0, 0, 0),
(23, 21, 1, 'PowerStone', 5, 0.2, 0, 0, 0),
(24, 21, 2, 'PowerStone', 10, 0.4, 0, 0, 0),
(25, 22, 1, 'PowerStone', 5, 0.2, 0, 0, 0),
(26, 22, 2, 'PowerStone', 10, 0.4, 0, 0, 0),
(27, 5, 1, 'Gem', 10, 0.1, 0, 0, 0),
(28, 7, 1, 'Gem', 10, 0.1, 0, 0, 0),
(29, 13, 1, 'Gem', 10, 0.1, 0, 0, 0);

CREATE TABLE "rank_config" ("rank_id" integer primary key not null, "mode" varchar, "ranking" varchar, "score_min" integer, "reward_power_stone" integer);
INSERT INTO "rank_config" ("rank_id", "mode", "ranking", "score_min", "reward_power_stone") VALUES
(1, 'Normal', 'A', 0, 5),
(2, 'Hard', 'A', 0, 10);

-- retry_config: retry_count 0 is the free (video) retry, GetCurrentRetryConfig needs a row with gem_cost > 0.
CREATE TABLE "retry_config" ("retry_count" integer primary key autoincrement not null, "gem_cost" integer);
INSERT INTO "retry_config" ("retry_count", "gem_cost") VALUES
(0, 0),
(1, 10);

-- salesman_offer: Cost = the player's coins rounded down to coin_converesion_rate, at most max_coin_cost. No visit below min_coin_cost.
CREATE TABLE "salesman_offer" ("salesman_offer_id" integer primary key autoincrement not null, "offer_type" varchar, "coin_converesion_rate" integer, "min_coin_cost" integer, "max_coin_cost" integer, "weight" integer, "event_only" integer);
INSERT INTO "salesman_offer" ("salesman_offer_id", "offer_type", "coin_converesion_rate", "min_coin_cost", "max_coin_cost", "weight", "event_only") VALUES
(1, 'Gem', 100, 200, 10000, 10, 0),
(2, 'Orb', 10, 200, 10000, 10, 0),
(3, 'Stone', 500, 200, 10000, 10, 1);

CREATE TABLE "schedule_notification" ("schedule_notification_id" integer primary key autoincrement not null, "text_en" varchar, "text_zhtw" varchar, "text_zhcn" varchar);
INSERT INTO "schedule_notification" ("schedule_notification_id", "text_en", "text_zhtw", "text_zhcn") VALUES
(1, 'Your towers are waiting. Come back and defend!', '', '');

-- store_product: 301-306: the starter bundle chain (304 is the seller bundle, logged with them), 1001/1002 event stone packs. Unique skus, bundle_duration in seconds.
CREATE TABLE "store_product" ("store_product_id" integer primary key autoincrement not null, "order" integer, "name" varchar, "product_type" varchar, "duration" integer, "amount" float, "factor" float, "flag_type" varchar, "description" varchar, "sku" varchar, "purchase_type" varchar, "purchase_cost" float, "icon" varchar, "bundle_duration" integer, "bundle_value" varchar, "bundle_discount" varchar, "disable" integer);
CREATE INDEX "store_product_product_type" on "store_product"("product_type");
INSERT INTO "store_product" ("store_product_id", "order", "name", "product_type", "duration", "amount", "factor", "flag_type", "description", "sku", "purchase_type", "purchase_cost", "icon", "bundle_duration", "bundle_value", "bundle_discount", "disable") VALUES
(101, 1, 'Coin Pack', 'Coin', 0, 1000, 0, '', '', 'veltevex.coin_pack', 'Gem', 10, 'icon_store_101', 0, '', '', 0),
(102, 2, 'Gem Pack', 'Gem', 0, 100, 0, 'Popular', '', 'veltevex.gem_pack', 'IAP', 0.99, 'icon_store_102', 0, '', '', 0),
(103, 3, 'Orb Pack', 'Orb', 0, 100, 0, 'BestValue', '', 'veltevex.orb_pack', 'Gem', 20, 'icon_store_103', 0, '', '', 0),
(104, 4, 'Power Stone Pack', 'PowerStone', 0, 10, 0, '', '', 'veltevex.power_stone_pack', 'Gem', 50, 'icon_store_104', 0, '', '', 0),
(201, 5, 'Treasure Package', 'PackageBundle', 0, 0, 0, '', '', 'veltevex.treasure_package', 'IAP', 4.99, 'icon_store_201', 0, '', '', 0),
(301, 0, 'Starter Bundle', 'Bundle', 0, 0, 0, '', '', 'veltevex.bundle_301', 'IAP', 1.99, 'icon_store_301', 172800, '9.99', '80', 0),
(302, 0, 'Hero Bundle', 'Bundle', 0, 0, 0, '', '', 'veltevex.bundle_302', 'IAP', 4.99, 'icon_store_302', 172800, '19.99', '75', 0),
(303, 0, 'Legend Bundle', 'Bundle', 0, 0, 0, '', '', 'veltevex.bundle_303', 'IAP', 9.99, 'icon_store_303', 172800, '39.99', '75', 0),
(304, 0, 'Seller Bundle', 'SellerBundle', 0, 0, 0, '', 'Coins, gems and double speed, just for you!', 'veltevex.seller_bundle', 'IAP', 1.99, 'icon_store_304', 0, '', '', 0),
(305, 0, 'Speedster Bundle', 'Bundle', 0, 0, 0, '', '', 'veltevex.bundle_305', 'IAP', 4.99, 'icon_store_305', 172800, '19.99', '75', 0),
(306, 0, 'Newcomer Bundle', 'Bundle', 0, 0, 0, '', '', 'veltevex.bundle_306', 'IAP', 4.99, 'icon_store_306', 172800, '19.99', '75', 0),
(401, 6, 'Double Speed', 'GameSpeed', 0, 0, 0, '', 'Play at double speed forever.', 'veltevex.game_speed', 'IAP', 2.99, 'icon_store_401', 0, '', '', 0),
(1001, 0, 'Stone Pouch', 'Stone', 0, 10, 0, '', '', 'veltevex.stone_pouch', 'IAP', 0.99, 'icon_store_1001', 0, '', '', 0),
(1002, 0, 'Stone Chest', 'Stone', 0, 40, 0, '', '', 'veltevex.stone_chest', 'IAP', 2.99, 'icon_store_1002', 0, '', '', 0);

-- store_product_bundle: One per Bundle (each with its tower), SellerBundle and PackageBundle.
CREATE TABLE "store_product_bundle" ("store_product_bundle_id" integer primary key autoincrement not null, "store_product_id" integer, "coin_amount" integer, "gem_amount" integer, "tower_id" integer, "orb_amount" integer);
CREATE INDEX "store_product_bundle_coin_amount" on "store_product_bundle"("coin_amount");
INSERT INTO "store_product_bundle" ("store_product_bundle_id", "store_product_id", "coin_amount", "gem_amount", "tower_id", "orb_amount") VALUES
(1, 201, 5000, 200, 0, 300),
(2, 301, 2000, 100, 21, 0),
(3, 302, 5000, 300, 22, 0),
(4, 303, 10000, 600, 23, 0),
(5, 305, 5000, 300, 24, 0),
(6, 306, 5000, 300, 26, 0),
(7, 304, 2000, 100, 0, 0);

-- tower: One per rarity plus every tower id the code names (13 invite reward, 28 map shake, 30 green burn, 33/34 ultra glow, the sound tables' ids). Bundle towers: store_product_bundle, FinishMap towers: map.reward_tower_id.
CREATE TABLE "tower" ("tower_id" integer primary key autoincrement not null, "tower_type" varchar, "gacha_level_bonus_type" varchar, "growth_type" varchar, "rarity" varchar, "gacha_weight" integer, "block_gacha_type" varchar, "element" varchar, "ignore_power_stone" integer);
INSERT INTO "tower" ("tower_id", "tower_type", "gacha_level_bonus_type", "growth_type", "rarity", "gacha_weight", "block_gacha_type", "element", "ignore_power_stone") VALUES
(1, 'Normal', 'Attack', 'Attack', 'Common', 100, '', 'Normal', 0),
(2, 'Normal', 'Attack', 'Attack', 'Common', 100, '', 'Normal', 0),
(3, 'Normal', 'Speed', 'Attack', 'Common', 100, '', 'Normal', 0),
(5, 'Normal', 'SkillDuration', 'Attack', 'Rare', 30, '', 'Normal', 0),
(6, 'Normal', 'Attack', 'Attack', 'Common', 100, '', 'Normal', 0),
(7, 'Buff', 'Skill', 'Buff', 'Rare', 30, '', 'Normal', 0),
(8, 'Normal', 'SkillDuration', 'Attack', 'Rare', 30, '', 'Ice', 0),
(9, 'Buff', 'Skill', 'Buff', 'Rare', 30, '', 'Normal', 0),
(12, 'Normal', 'Attack', 'Attack', 'Rare', 30, '', 'Normal', 0),
(13, 'Normal', 'Attack', 'Attack', 'Legendary', 3, '', 'Fire', 0),
(15, 'Normal', 'SkillDuration', 'Attack', 'Epic', 10, '', 'Ice', 0),
(16, 'Normal', 'Attack', 'Attack', 'Epic', 10, '', 'Fire', 0),
(17, 'Normal', 'Attack', 'Attack', 'Epic', 10, '', 'Ice', 0),
(21, 'Normal', 'Attack', 'Attack', 'Legendary', 3, 'Bundle', 'Normal', 0),
(22, 'Normal', 'Attack', 'Attack', 'Epic', 10, 'Bundle', 'Normal', 0),
(23, 'Normal', 'SkillDuration', 'Attack', 'Legendary', 3, 'Bundle', 'Lightning', 0),
(24, 'Normal', 'Attack', 'Attack', 'Legendary', 3, 'Bundle', 'Lightning', 0),
(25, 'Normal', 'Attack', 'Attack', 'Legendary', 3, 'FinishMap', 'Normal', 0),
(26, 'Normal', 'Attack', 'Attack', 'Legendary', 3, 'Bundle', 'Normal', 0),
(27, 'Normal', 'Attack', 'Attack', 'Legendary', 3, 'FinishMap', 'Normal', 0),
(28, 'Normal', 'Attack', 'Attack', 'Epic', 10, '', 'Normal', 0),
(30, 'Normal', 'Attack', 'Attack', 'Legendary', 3, '', 'Fire', 0),
(33, 'Normal', 'Attack', 'Attack', 'Ultra', 0, '', 'Fire', 0),
(34, 'Normal', 'Attack', 'Attack', 'Ultra', 0, '', 'Ice', 0);

-- tower_gacha_level: Level 1 takes one piece, so the first piece owns the tower. Ultra piece counts are the event stones each level costs.
CREATE TABLE "tower_gacha_level" ("tower_gacha_level_id" integer primary key autoincrement not null, "rarity" varchar, "level" integer, "piece_count" integer, "normal_multiplier" float, "buff_multiplier" float, "special_multiplier" float);
INSERT INTO "tower_gacha_level" ("tower_gacha_level_id", "rarity", "level", "piece_count", "normal_multiplier", "buff_multiplier", "special_multiplier") VALUES
(1, 'Common', 1, 1, 1.0, 1.0, 1.0),
(2, 'Common', 2, 3, 1.1, 1.1, 1.1),
(3, 'Common', 3, 5, 1.2, 1.2, 1.2),
(4, 'Rare', 1, 1, 1.0, 1.0, 1.0),
(5, 'Rare', 2, 3, 1.1, 1.1, 1.1),
(6, 'Rare', 3, 5, 1.2, 1.2, 1.2),
(7, 'Epic', 1, 1, 1.0, 1.0, 1.0),
(8, 'Epic', 2, 3, 1.1, 1.1, 1.1),
(9, 'Epic', 3, 5, 1.2, 1.2, 1.2),
(10, 'Legendary', 1, 1, 1.0, 1.0, 1.0),
(11, 'Legendary', 2, 3, 1.1, 1.1, 1.1),
(12, 'Legendary', 3, 5, 1.2, 1.2, 1.2),
(13, 'Ultra', 1, 10, 1.0, 1.0, 1.0),
(14, 'Ultra', 2, 20, 1.1, 1.1, 1.1),
(15, 'Ultra', 3, 30, 1.2, 1.2, 1.2);

-- tower_gacha_sequence: The tutorial's two orb pulls give towers 1 and 2.
CREATE TABLE "tower_gacha_sequence" ("tower_gacha_sequence_id" integer primary key autoincrement not null, "sequence" integer, "tower_id" integer);
INSERT INTO "tower_gacha_sequence" ("tower_gacha_sequence_id", "sequence", "tower_id") VALUES
(1, 1, 1),
(2, 2, 2);

CREATE TABLE "tower_skill" ("tower_id" integer primary key not null, "tower_skill_type" varchar, "aoe_type" varchar, "range" float, "speed" float, "impact_radius" float, "attack_multiplier" float, "amount" float, "duration" float, "icon" varchar, "element" varchar);
INSERT INTO "tower_skill" ("tower_id", "tower_skill_type", "aoe_type", "range", "speed", "impact_radius", "attack_multiplier", "amount", "duration", "icon", "element") VALUES
(1, 'Damage', 'None', 2.5, 0.2, 0, 2, 0, 0, 'tower_skill_1', 'Normal'),
(2, 'Damage', 'None', 2.5, 0.2, 0, 2, 0, 0, 'tower_skill_2', 'Normal'),
(3, 'Damage', 'None', 2.5, 0.2, 0, 2, 0, 0, 'tower_skill_3', 'Normal'),
(5, 'Slow', 'None', 2.5, 0.2, 0, 1, 0.3, 3, 'tower_skill_5', 'Normal'),
(6, 'AOEDamage', 'Circle', 2.5, 0.2, 1, 1, 0, 0, 'tower_skill_6', 'Normal'),
(7, 'AdjacentAttackBuff', 'None', 1.5, 0.1, 0, 0.1, 0, 5, 'tower_skill_7', 'Normal'),
(8, 'Freeze', 'None', 2.5, 0.2, 0, 1, 0, 2, 'tower_skill_8', 'Ice'),
(9, 'AdjacentSpeedBuff', 'None', 1.5, 0.1, 0, 0.1, 0, 5, 'tower_skill_9', 'Normal'),
(12, 'Damage', 'None', 2.5, 0.2, 0, 2, 0, 0, 'tower_skill_12', 'Normal'),
(13, 'Damage', 'None', 2.5, 0.2, 0, 3, 0, 0, 'tower_skill_13', 'Fire'),
(15, 'AOEFreeze', 'Circle', 2.5, 0.2, 1, 1, 0, 2, 'tower_skill_15', 'Ice'),
(16, 'Damage', 'None', 2.5, 0.2, 0, 2, 0, 0, 'tower_skill_16', 'Fire'),
(17, 'Damage', 'None', 2.5, 0.2, 0, 2, 0, 0, 'tower_skill_17', 'Ice'),
(21, 'Damage', 'None', 2.5, 0.2, 0, 2, 0, 0, 'tower_skill_21', 'Normal'),
(22, 'Damage', 'None', 2.5, 0.2, 0, 2, 0, 0, 'tower_skill_22', 'Normal'),
(23, 'Stun', 'None', 2.5, 0.2, 0, 1, 0, 1, 'tower_skill_23', 'Lightning'),
(24, 'AOEStun', 'Circle', 2.5, 0.2, 1, 1, 0, 1, 'tower_skill_24', 'Lightning'),
(25, 'Damage', 'None', 2.5, 0.2, 0, 2, 0, 0, 'tower_skill_25', 'Normal'),
(26, 'DefenceBreak', 'None', 2.5, 0.2, 0, 1, 0.3, 3, 'tower_skill_26', 'Normal'),
(27, 'HealthPercentage', 'None', 2.5, 0.1, 0, 0.001, 0, 0, 'tower_skill_27', 'Normal'),
(28, 'AOEDamage', 'Circle', 2.5, 0.2, 1, 1.5, 0, 0, 'tower_skill_28', 'Normal'),
(30, 'Burn', 'None', 2.5, 0.25, 0, 1, 0.2, 3, 'tower_skill_30', 'Fire'),
(33, 'AOEBurn', 'Circle', 2.5, 0.25, 1, 1, 0.2, 3, 'tower_skill_33', 'Fire'),
(34, 'AOEFreeze', 'Circle', 2.5, 0.25, 1, 1, 0, 2, 'tower_skill_34', 'Ice');

-- tower_slot: All unlocked (nothing unlocks a slot), the tutorial uses slots 5, 2 and 7.
CREATE TABLE "tower_slot" ("tower_slot_id" integer primary key autoincrement not null, "slot" integer, "unlock_order" integer);
CREATE INDEX "tower_slot_slot" on "tower_slot"("slot");
INSERT INTO "tower_slot" ("tower_slot_id", "slot", "unlock_order") VALUES
(1, 1, 0),
(2, 2, 0),
(3, 3, 0),
(4, 4, 0),
(5, 5, 0),
(6, 6, 0),
(7, 7, 0);

CREATE TABLE "tower_text" ("tower_text_id" integer primary key autoincrement not null, "tower_id" integer, "tower_text_type" varchar, "text_en" varchar, "text_zhtw" varchar, "text_zhcn" varchar, "text_fr" varchar, "text_ptbr" varchar, "text_jp" varchar, "text_kr" varchar);
CREATE INDEX "tower_text_tower_id" on "tower_text"("tower_id");
CREATE INDEX "tower_text_tower_text_type" on "tower_text"("tower_text_type");
INSERT INTO "tower_text" ("tower_text_id", "tower_id", "tower_text_type", "text_en", "text_zhtw", "text_zhcn", "text_fr", "text_ptbr", "text_jp", "text_kr") VALUES
(1, 1, 'Name', 'Orb Tower', '', '', '', '', '', ''),
(2, 1, 'Description', 'A common tower.', '', '', '', '', '', ''),
(3, 1, 'TowerAttackDescription', 'Deals [ATTACK] damage every [TIME]s.', '', '', '', '', '', ''),
(4, 1, 'TowerSkillName', 'Power Shot', '', '', '', '', '', ''),
(5, 1, 'TowerSkillDescription', 'Every [TIME]s deals [ATTACK_MULTIPLIER]% attack damage.', '', '', '', '', '', ''),
(6, 2, 'Name', 'Pebble Tower', '', '', '', '', '', ''),
(7, 2, 'Description', 'A common tower.', '', '', '', '', '', ''),
(8, 2, 'TowerAttackDescription', 'Deals [ATTACK] damage every [TIME]s.', '', '', '', '', '', ''),
(9, 2, 'TowerSkillName', 'Power Shot', '', '', '', '', '', ''),
(10, 2, 'TowerSkillDescription', 'Every [TIME]s deals [ATTACK_MULTIPLIER]% attack damage.', '', '', '', '', '', ''),
(11, 3, 'Name', 'Spark Tower', '', '', '', '', '', ''),
(12, 3, 'Description', 'A common tower.', '', '', '', '', '', ''),
(13, 3, 'TowerAttackDescription', 'Deals [ATTACK] damage every [TIME]s.', '', '', '', '', '', ''),
(14, 3, 'TowerSkillName', 'Power Shot', '', '', '', '', '', ''),
(15, 3, 'TowerSkillDescription', 'Every [TIME]s deals [ATTACK_MULTIPLIER]% attack damage.', '', '', '', '', '', ''),
(16, 5, 'Name', 'Biter Tower', '', '', '', '', '', ''),
(17, 5, 'Description', 'A rare tower.', '', '', '', '', '', ''),
(18, 5, 'TowerAttackDescription', 'Deals [ATTACK] damage every [TIME]s.', '', '', '', '', '', ''),
(19, 5, 'TowerSkillName', 'Sticky Bite', '', '', '', '', '', ''),
(20, 5, 'TowerSkillDescription', 'Every [TIME]s slows an enemy by [AMOUNT]% for [DURATION]s.', '', '', '', '', '', ''),
(21, 6, 'Name', 'Rock Tower', '', '', '', '', '', ''),
(22, 6, 'Description', 'A common tower.', '', '', '', '', '', ''),
(23, 6, 'TowerAttackDescription', 'Deals [ATTACK] damage every [TIME]s.', '', '', '', '', '', ''),
(24, 6, 'TowerSkillName', 'Shockwave', '', '', '', '', '', ''),
(25, 6, 'TowerSkillDescription', 'Every [TIME]s deals [ATTACK_MULTIPLIER]% attack damage around the target.', '', '', '', '', '', ''),
(26, 7, 'Name', 'War Drum', '', '', '', '', '', ''),
(27, 7, 'Description', 'A rare tower.', '', '', '', '', '', ''),
(28, 7, 'TowerAttackDescription', 'Buffs the towers next to it.', '', '', '', '', '', ''),
(29, 7, 'TowerSkillName', 'War Beat', '', '', '', '', '', ''),
(30, 7, 'TowerSkillDescription', 'Every [TIME]s adjacent towers gain attack (buff level [SKILL_PERCENTAGE]) for [DURATION]s.', '', '', '', '', '', ''),
(31, 8, 'Name', 'Frost Tower', '', '', '', '', '', ''),
(32, 8, 'Description', 'A rare ice tower.', '', '', '', '', '', ''),
(33, 8, 'TowerAttackDescription', 'Deals [ATTACK] damage every [TIME]s.', '', '', '', '', '', ''),
(34, 8, 'TowerSkillName', 'Frost Bolt', '', '', '', '', '', ''),
(35, 8, 'TowerSkillDescription', 'Every [TIME]s freezes an enemy for [DURATION]s.', '', '', '', '', '', ''),
(36, 9, 'Name', 'Wind Chime', '', '', '', '', '', ''),
(37, 9, 'Description', 'A rare tower.', '', '', '', '', '', ''),
(38, 9, 'TowerAttackDescription', 'Buffs the towers next to it.', '', '', '', '', '', ''),
(39, 9, 'TowerSkillName', 'Tailwind', '', '', '', '', '', ''),
(40, 9, 'TowerSkillDescription', 'Every [TIME]s adjacent towers gain speed (buff level [SKILL_PERCENTAGE]) for [DURATION]s.', '', '', '', '', '', ''),
(41, 12, 'Name', 'Boulder Tower', '', '', '', '', '', ''),
(42, 12, 'Description', 'A rare tower.', '', '', '', '', '', ''),
(43, 12, 'TowerAttackDescription', 'Deals [ATTACK] damage every [TIME]s.', '', '', '', '', '', ''),
(44, 12, 'TowerSkillName', 'Power Shot', '', '', '', '', '', ''),
(45, 12, 'TowerSkillDescription', 'Every [TIME]s deals [ATTACK_MULTIPLIER]% attack damage.', '', '', '', '', '', ''),
(46, 13, 'Name', 'Phoenix Tower', '', '', '', '', '', ''),
(47, 13, 'Description', 'A legendary fire tower.', '', '', '', '', '', ''),
(48, 13, 'TowerAttackDescription', 'Deals [ATTACK] damage every [TIME]s.', '', '', '', '', '', ''),
(49, 13, 'TowerSkillName', 'Power Shot', '', '', '', '', '', ''),
(50, 13, 'TowerSkillDescription', 'Every [TIME]s deals [ATTACK_MULTIPLIER]% attack damage.', '', '', '', '', '', ''),
(51, 15, 'Name', 'Glacier Tower', '', '', '', '', '', ''),
(52, 15, 'Description', 'A epic ice tower.', '', '', '', '', '', ''),
(53, 15, 'TowerAttackDescription', 'Deals [ATTACK] damage every [TIME]s.', '', '', '', '', '', ''),
(54, 15, 'TowerSkillName', 'Blizzard', '', '', '', '', '', ''),
(55, 15, 'TowerSkillDescription', 'Every [TIME]s freezes enemies around the target for [DURATION]s.', '', '', '', '', '', ''),
(56, 16, 'Name', 'Flame Tower', '', '', '', '', '', ''),
(57, 16, 'Description', 'A epic fire tower.', '', '', '', '', '', ''),
(58, 16, 'TowerAttackDescription', 'Deals [ATTACK] damage every [TIME]s.', '', '', '', '', '', ''),
(59, 16, 'TowerSkillName', 'Power Shot', '', '', '', '', '', ''),
(60, 16, 'TowerSkillDescription', 'Every [TIME]s deals [ATTACK_MULTIPLIER]% attack damage.', '', '', '', '', '', ''),
(61, 17, 'Name', 'Icicle Tower', '', '', '', '', '', ''),
(62, 17, 'Description', 'A epic ice tower.', '', '', '', '', '', ''),
(63, 17, 'TowerAttackDescription', 'Deals [ATTACK] damage every [TIME]s.', '', '', '', '', '', ''),
(64, 17, 'TowerSkillName', 'Power Shot', '', '', '', '', '', ''),
(65, 17, 'TowerSkillDescription', 'Every [TIME]s deals [ATTACK_MULTIPLIER]% attack damage.', '', '', '', '', '', ''),
(66, 21, 'Name', 'Titan Tower', '', '', '', '', '', ''),
(67, 21, 'Description', 'A legendary tower.', '', '', '', '', '', ''),
(68, 21, 'TowerAttackDescription', 'Deals [ATTACK] damage every [TIME]s.', '', '', '', '', '', ''),
(69, 21, 'TowerSkillName', 'Power Shot', '', '', '', '', '', ''),
(70, 21, 'TowerSkillDescription', 'Every [TIME]s deals [ATTACK_MULTIPLIER]% attack damage.', '', '', '', '', '', ''),
(71, 22, 'Name', 'Quarry Tower', '', '', '', '', '', ''),
(72, 22, 'Description', 'A epic tower.', '', '', '', '', '', ''),
(73, 22, 'TowerAttackDescription', 'Deals [ATTACK] damage every [TIME]s.', '', '', '', '', '', ''),
(74, 22, 'TowerSkillName', 'Power Shot', '', '', '', '', '', ''),
(75, 22, 'TowerSkillDescription', 'Every [TIME]s deals [ATTACK_MULTIPLIER]% attack damage.', '', '', '', '', '', ''),
(76, 23, 'Name', 'Storm Tower', '', '', '', '', '', ''),
(77, 23, 'Description', 'A legendary lightning tower.', '', '', '', '', '', ''),
(78, 23, 'TowerAttackDescription', 'Deals [ATTACK] damage every [TIME]s.', '', '', '', '', '', ''),
(79, 23, 'TowerSkillName', 'Static Shock', '', '', '', '', '', ''),
(80, 23, 'TowerSkillDescription', 'Every [TIME]s stuns an enemy for [DURATION]s.', '', '', '', '', '', ''),
(81, 24, 'Name', 'Thunder Tower', '', '', '', '', '', ''),
(82, 24, 'Description', 'A legendary lightning tower.', '', '', '', '', '', ''),
(83, 24, 'TowerAttackDescription', 'Deals [ATTACK] damage every [TIME]s.', '', '', '', '', '', ''),
(84, 24, 'TowerSkillName', 'Thunderclap', '', '', '', '', '', ''),
(85, 24, 'TowerSkillDescription', 'Every [TIME]s stuns enemies around the target for [DURATION]s.', '', '', '', '', '', ''),
(86, 25, 'Name', 'Guardian Tower', '', '', '', '', '', ''),
(87, 25, 'Description', 'A legendary tower.', '', '', '', '', '', ''),
(88, 25, 'TowerAttackDescription', 'Deals [ATTACK] damage every [TIME]s.', '', '', '', '', '', ''),
(89, 25, 'TowerSkillName', 'Power Shot', '', '', '', '', '', ''),
(90, 25, 'TowerSkillDescription', 'Every [TIME]s deals [ATTACK_MULTIPLIER]% attack damage.', '', '', '', '', '', ''),
(91, 26, 'Name', 'Crusher Tower', '', '', '', '', '', ''),
(92, 26, 'Description', 'A legendary tower.', '', '', '', '', '', ''),
(93, 26, 'TowerAttackDescription', 'Deals [ATTACK] damage every [TIME]s.', '', '', '', '', '', ''),
(94, 26, 'TowerSkillName', 'Armor Crush', '', '', '', '', '', ''),
(95, 26, 'TowerSkillDescription', 'Every [TIME]s lowers an enemy''s defence by [AMOUNT]% for [DURATION]s.', '', '', '', '', '', ''),
(96, 27, 'Name', 'Reaper Tower', '', '', '', '', '', ''),
(97, 27, 'Description', 'A legendary tower.', '', '', '', '', '', ''),
(98, 27, 'TowerAttackDescription', 'Deals [ATTACK] damage every [TIME]s.', '', '', '', '', '', ''),
(99, 27, 'TowerSkillName', 'Reap', '', '', '', '', '', ''),
(100, 27, 'TowerSkillDescription', 'Every [TIME]s takes [SKILL_PERCENTAGE]% of an enemy''s health.', '', '', '', '', '', ''),
(101, 28, 'Name', 'Gem Golem', '', '', '', '', '', ''),
(102, 28, 'Description', 'A epic tower.', '', '', '', '', '', ''),
(103, 28, 'TowerAttackDescription', 'Deals [ATTACK] damage every [TIME]s.', '', '', '', '', '', ''),
(104, 28, 'TowerSkillName', 'Shockwave', '', '', '', '', '', ''),
(105, 28, 'TowerSkillDescription', 'Every [TIME]s deals [ATTACK_MULTIPLIER]% attack damage around the target.', '', '', '', '', '', ''),
(106, 30, 'Name', 'Jade Dragon', '', '', '', '', '', ''),
(107, 30, 'Description', 'A legendary fire tower.', '', '', '', '', '', ''),
(108, 30, 'TowerAttackDescription', 'Deals [ATTACK] damage every [TIME]s.', '', '', '', '', '', ''),
(109, 30, 'TowerSkillName', 'Green Flame', '', '', '', '', '', ''),
(110, 30, 'TowerSkillDescription', 'Every [TIME]s burns an enemy for [AMOUNT]% attack per second for [DURATION]s.', '', '', '', '', '', ''),
(111, 33, 'Name', 'Ruby Knome King', '', '', '', '', '', ''),
(112, 33, 'Description', 'A ultra fire tower.', '', '', '', '', '', ''),
(113, 33, 'TowerAttackDescription', 'Deals [ATTACK] damage every [TIME]s.', '', '', '', '', '', ''),
(114, 33, 'TowerSkillName', 'Ruby Fire', '', '', '', '', '', ''),
(115, 33, 'TowerSkillDescription', 'Every [TIME]s burns enemies around the target for [AMOUNT]% attack per second for [DURATION]s.', '', '', '', '', '', ''),
(116, 34, 'Name', 'Sapphire Knome Queen', '', '', '', '', '', ''),
(117, 34, 'Description', 'A ultra ice tower.', '', '', '', '', '', ''),
(118, 34, 'TowerAttackDescription', 'Deals [ATTACK] damage every [TIME]s.', '', '', '', '', '', ''),
(119, 34, 'TowerSkillName', 'Blizzard', '', '', '', '', '', ''),
(120, 34, 'TowerSkillDescription', 'Every [TIME]s freezes enemies around the target for [DURATION]s.', '', '', '', '', '', '');

-- tower_upgrade: Levels past the table cost power stones (general_config PowerStone*).
CREATE TABLE "tower_upgrade" ("tower_upgrade_id" integer primary key autoincrement not null, "growth_type" varchar, "level" integer, "attack" integer, "buff" integer, "speed" float, "range" float, "impact_radius" float, "critical_chance" float, "upgrade_currency_type" varchar, "upgrade_currency_amount" integer);
INSERT INTO "tower_upgrade" ("tower_upgrade_id", "growth_type", "level", "attack", "buff", "speed", "range", "impact_radius", "critical_chance", "upgrade_currency_type", "upgrade_currency_amount") VALUES
(1, 'Attack', 1, 10, 0, 1, 2.5, 0, 0.05, 'Coin', 0),
(2, 'Attack', 2, 15, 0, 1, 2.5, 0, 0.05, 'Coin', 100),
(3, 'Attack', 3, 25, 0, 1, 2.5, 0, 0.05, 'Coin', 300),
(4, 'Buff', 1, 0, 1, 0, 0, 0, 0, 'Coin', 0),
(5, 'Buff', 2, 0, 2, 0, 0, 0, 0, 'Coin', 150),
(6, 'Buff', 3, 0, 3, 0, 0, 0, 0, 'Coin', 400);

-- ui_text: Keys read by GetUIText, literal and built (<Rarity>Text, <EnemyType>EnemyText, <MapLevel>MapText, <Currency>sText). {0}/{1} are string.Format arguments.
CREATE TABLE "ui_text" ("ui_text_id" integer primary key autoincrement not null, "ui_text_name" varchar, "text_en" varchar, "text_zhtw" varchar, "text_zhcn" varchar, "text_fr" varchar, "text_ptbr" varchar, "text_jp" varchar, "text_kr" varchar);
CREATE INDEX "ui_text_ui_text_name" on "ui_text"("ui_text_name");
INSERT INTO "ui_text" ("ui_text_id", "ui_text_name", "text_en", "text_zhtw", "text_zhcn", "text_fr", "text_ptbr", "text_jp", "text_kr") VALUES
(1, 'BestValueText', 'Best Value', '', '', '', '', '', ''),
(2, 'BundlePurchaseSuccessText', 'Purchase successful!', '', '', '', '', '', ''),
(3, 'CantRestoreObstacle', 'No obstacle needs restoring.', '', '', '', '', '', ''),
(4, 'ClaimRewardText', 'Claim', '', '', '', '', '', ''),
(5, 'CoinBonusText', 'Coins x{0}', '', '', '', '', '', ''),
(6, 'CoinsText', 'Coins', '', '', '', '', '', ''),
(7, 'ConnectedText', 'Connected', '', '', '', '', '', ''),
(8, 'DamageBonusText', 'Damage +{0}%', '', '', '', '', '', ''),
(9, 'EarnTowerOverlayText1', 'New {0} tower!', '', '', '', '', '', ''),
(10, 'EarnTowerOverlayText2', '{0} tower piece', '', '', '', '', '', ''),
(11, 'EarnTowerOverlayText3', '{0} tower maxed', '', '', '', '', '', ''),
(12, 'EarnTowerOverlayText4', 'Attack +{0}%', '', '', '', '', '', ''),
(13, 'EarnTowerOverlayText5', 'Max level! Attack +{0}%', '', '', '', '', '', ''),
(14, 'EarnTowerOverlayText6', 'Skill +{0}%', '', '', '', '', '', ''),
(15, 'EarnTowerOverlayText7', 'Max level! Skill +{0}%', '', '', '', '', '', ''),
(16, 'EarnTowerOverlayText8', 'Speed +{0}%', '', '', '', '', '', ''),
(17, 'EarnTowerOverlayText9', 'Max level! Speed +{0}%', '', '', '', '', '', ''),
(18, 'EditModeText2', 'Tap a slot to place a tower.', '', '', '', '', '', ''),
(19, 'EditModeText3', 'Tap a tower to upgrade it.', '', '', '', '', '', ''),
(20, 'FbInviteFriendsTitle', 'Come defend with me!', '', '', '', '', '', ''),
(21, 'GachaMaxText', 'MAX', '', '', '', '', '', ''),
(22, 'GameCenterLoginFailText', 'Could not sign in to the leaderboard.', '', '', '', '', '', ''),
(23, 'GemsText', 'Gems', '', '', '', '', '', ''),
(24, 'GetFreeFBGemText', 'Log in with Facebook[SPACE]for 60 free gems!', '', '', '', '', '', ''),
(25, 'InviteFriendsText', 'Invite', '', '', '', '', '', ''),
(26, 'InviteRewardMessageText', 'Invite [AMOUNT] friends to get [GIFT]', '', '', '', '', '', ''),
(27, 'LevelMaxText', 'MAX', '', '', '', '', '', ''),
(28, 'LevelText', 'Lv.', '', '', '', '', '', ''),
(29, 'LoadingText', 'Loading', '', '', '', '', '', ''),
(30, 'LoseWavePanelText3', 'Retry with +{0}% damage', '', '', '', '', '', ''),
(31, 'MusicText', 'Music', '', '', '', '', '', ''),
(32, 'NotConnectedText', 'Not connected', '', '', '', '', '', ''),
(33, 'NotEnoughText', 'Not enough {0}', '', '', '', '', '', ''),
(34, 'OffText', 'Off', '', '', '', '', '', ''),
(35, 'OnText', 'On', '', '', '', '', '', ''),
(36, 'PlayerSkillRefundCurrencyText', 'Skills were reset. You got back {0} coins and {1} gems.', '', '', '', '', '', ''),
(37, 'PopularText', 'Popular', '', '', '', '', '', ''),
(38, 'PurchaseFailText', 'Purchase failed.', '', '', '', '', '', ''),
(39, 'RarityText', '<color=#{0}>{1}</color>', '', '', '', '', '', ''),
(40, 'RemoveText', 'Remove', '', '', '', '', '', ''),
(41, 'RestoreFailText', 'Nothing to restore.', '', '', '', '', '', ''),
(42, 'RestoreSuccessText', 'Purchases restored.', '', '', '', '', '', ''),
(43, 'ResultTipText', 'Collect stones to summon {0}!', '', '', '', '', '', ''),
(44, 'ReturnText', '{0} will be back in the next event.', '', '', '', '', '', ''),
(45, 'SelectMapPanelText2', '???', '', '', '', '', '', ''),
(46, 'SkillTitleText', 'Skill: {0}', '', '', '', '', '', ''),
(47, 'SoundText', 'Sound', '', '', '', '', '', ''),
(48, 'SpTimeRemainText', 'Ends in {0}', '', '', '', '', '', ''),
(49, 'StoreProductBundlePanelText1', 'Ends in {0}', '', '', '', '', '', ''),
(50, 'StoreProductBundlePanelText2', '{0}% OFF', '', '', '', '', '', ''),
(51, 'TowerDetailPanelText1', 'Attack +{0}%', '', '', '', '', '', ''),
(52, 'TowerDetailPanelText2', 'Skill +{0}%', '', '', '', '', '', ''),
(53, 'TowerDetailPanelText3', 'Speed +{0}%', '', '', '', '', '', ''),
(54, 'TransitionOverlayText1', 'Wave {0} cleared!', '', '', '', '', '', ''),
(55, 'TransitionOverlayText3', 'A salesman arrives!', '', '', '', '', '', ''),
(56, 'TransitionOverlayText4', 'A visitor arrives!', '', '', '', '', '', ''),
(57, 'TransitionOverlayText5', '{0} attacks!', '', '', '', '', '', ''),
(58, 'USDText', 'US${0}', '', '', '', '', '', ''),
(59, 'UltraStoneValueText', 'x{0}', '', '', '', '', '', ''),
(60, 'UnlockAtWaveText', 'Unlocks at wave {0}', '', '', '', '', '', ''),
(61, 'UnlockedText', 'Unlocked {0}/{1}', '', '', '', '', '', ''),
(62, 'WaveText', 'Wave {0}', '', '', '', '', '', ''),
(63, 'WhatsNewPanelLogText', 'Bug fixes and improvements.', '', '', '', '', '', ''),
(64, 'WhatsNewPanelVersionText', 'What''s new in {0}', '', '', '', '', '', ''),
(65, 'CommonText', 'Common', '', '', '', '', '', ''),
(66, 'RareText', 'Rare', '', '', '', '', '', ''),
(67, 'EpicText', 'Epic', '', '', '', '', '', ''),
(68, 'LegendaryText', 'Legendary', '', '', '', '', '', ''),
(69, 'UltraText', 'Ultra', '', '', '', '', '', ''),
(70, 'SmallEnemyText', 'Minion', '', '', '', '', '', ''),
(71, 'HeroEnemyText', 'Boss', '', '', '', '', '', ''),
(72, 'SpecialEnemyText', 'Special', '', '', '', '', '', ''),
(73, 'UltraEnemyText', 'Event', '', '', '', '', '', ''),
(74, 'NormalMapText', 'Normal', '', '', '', '', '', ''),
(75, 'HardMapText', 'Hard', '', '', '', '', '', ''),
(76, 'OrbsText', 'Orbs', '', '', '', '', '', ''),
(77, 'PowerStonesText', 'Power Stones', '', '', '', '', '', ''),
(78, 'StonesText', 'Event Stones', '', '', '', '', '', '');

CREATE TABLE "ultra_enemy_rate" ("ultra_enemy_rate_id" integer primary key not null, "map_id" integer, "rate_type" integer, "appear_chance" float, "stone_drop_min" integer, "stone_drop_max" integer);
INSERT INTO "ultra_enemy_rate" ("ultra_enemy_rate_id", "map_id", "rate_type", "appear_chance", "stone_drop_min", "stone_drop_max") VALUES
(1, 1, 1, 0.3, 1, 3),
(2, 2, 1, 0.3, 1, 3),
(3, 3, 1, 0.3, 1, 3),
(4, 4, 1, 0.3, 1, 3),
(5, 5, 1, 0.3, 1, 3),
(6, 6, 1, 0.3, 1, 3),
(7, 7, 1, 0.3, 1, 3),
(8, 8, 1, 0.3, 1, 3);

-- wave_config: enemy_sequence: comma-separated "N-t" (wait N s) and "N-<enemy_id>" (N enemies). Map 1 has a 16th wave so that the seller bundle of wave 15 (salesman_appear) does not fall on the map's last wave.
CREATE TABLE "wave_config" ("wave_config_id" integer primary key autoincrement not null, "map_id" integer, "wave" integer, "salesman_appear" integer, "enemy_sequence" varchar, "first_clear_earn_orb" integer);
CREATE INDEX "wave_config_map_id" on "wave_config"("map_id");
CREATE INDEX "wave_config_wave" on "wave_config"("wave");
INSERT INTO "wave_config" ("wave_config_id", "map_id", "wave", "salesman_appear", "enemy_sequence", "first_clear_earn_orb") VALUES
(1, 1, 1, 0, '1-t,4-1', 20),
(2, 1, 2, 0, '1-t,5-1', 20),
(3, 1, 3, 0, '1-t,6-1', 20),
(4, 1, 4, 0, '1-t,7-1', 20),
(5, 1, 5, 1, '1-t,8-1', 20),
(6, 1, 6, 0, '1-t,8-1', 20),
(7, 1, 7, 0, '1-t,8-1,2-t,1-6', 20),
(8, 1, 8, 0, '1-t,8-1', 20),
(9, 1, 9, 0, '1-t,8-1', 20),
(10, 1, 10, 0, '1-t,8-1', 20),
(11, 1, 11, 0, '1-t,8-1', 20),
(12, 1, 12, 0, '1-t,8-1', 20),
(13, 1, 13, 0, '1-t,8-1', 20),
(14, 1, 14, 0, '1-t,8-1', 20),
(15, 1, 15, 1, '1-t,8-1', 20),
(16, 1, 16, 0, '1-t,6-1,3-t,1-3', 20),
(17, 2, 1, 0, '1-t,5-1,3-t,1-3', 20),
(18, 3, 1, 0, '1-t,5-1,3-t,1-3', 20),
(19, 4, 1, 0, '1-t,5-1,3-t,1-3', 20),
(20, 5, 1, 0, '1-t,5-1,3-t,1-3', 20),
(21, 6, 1, 0, '1-t,5-1,3-t,1-3', 20),
(22, 7, 1, 0, '1-4,1-t,3-2', 20),
(23, 7, 2, 0, '1-4,1-t,4-2', 20),
(24, 7, 3, 0, '1-4,1-t,1-5', 20),
(25, 8, 1, 0, '1-4,1-t,3-2', 20),
(26, 8, 2, 0, '1-4,1-t,4-2', 20),
(27, 8, 3, 0, '1-4,1-t,1-5', 20);
