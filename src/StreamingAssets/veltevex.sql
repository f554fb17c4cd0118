-- VELTEVEX master database: the 31 master tables as sqlite-net makes them, and their rows.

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
(1, 1, 'Name', 'Blob', '史萊姆', '史莱姆', 'Blob', 'Gosma', 'スライム', '슬라임'),
(2, 1, 'Description', 'A small blob that nibbles at obstacles.', '會啃咬障礙物的小史萊姆。', '会啃咬障碍物的小史莱姆。', 'Un petit blob qui grignote les obstacles.', 'Uma pequena gosma que mordisca os obstáculos.', '障害物をかじる小さなスライム。', '장애물을 갉아먹는 작은 슬라임.'),
(3, 1, 'HealthText', 'Low', '低', '低', 'Faible', 'Baixa', '低い', '낮음'),
(4, 1, 'DefenceText', 'None', '無', '无', 'Aucune', 'Nenhuma', 'なし', '없음'),
(5, 1, 'MovementSpeedText', 'Normal', '普通', '普通', 'Normal', 'Normal', 'ノーマル', '노멀'),
(6, 2, 'Name', 'Elementi', '元素小靈', '元素小灵', 'Elementi', 'Elementi', 'エレメンティ', '엘레멘티'),
(7, 2, 'Description', 'A fire spirit summoned by the Archmage.', '大法師召喚的火之精靈。', '大法师召唤的火之精灵。', 'Un esprit de feu invoqué par l''Archimage.', 'Um espírito de fogo invocado pelo Arquimago.', 'アークメイジに召喚された炎の精霊。', '대마법사가 소환한 화염의 정령.'),
(8, 2, 'HealthText', 'Medium', '中', '中', 'Moyenne', 'Média', '普通', '보통'),
(9, 2, 'DefenceText', 'None', '無', '无', 'Aucune', 'Nenhuma', 'なし', '없음'),
(10, 2, 'MovementSpeedText', 'Slow', '慢', '慢', 'Lente', 'Lenta', '遅い', '느림'),
(11, 3, 'Name', 'Ogre Chief', '食人魔酋長', '食人魔酋长', 'Chef ogre', 'Chefe Ogro', 'オーガチーフ', '오우거 족장'),
(12, 3, 'Description', 'The boss of the plains. Drops orbs.', '平原的頭目，會掉落寶珠。', '平原的首领，会掉落宝珠。', 'Le boss des plaines. Laisse tomber des orbes.', 'O chefe das planícies. Solta orbes.', '平原のボス。オーブを落とす。', '평원의 보스. 오브를 떨어뜨립니다.'),
(13, 3, 'HealthText', 'High', '高', '高', 'Élevée', 'Alta', '高い', '높음'),
(14, 3, 'DefenceText', 'None', '無', '无', 'Aucune', 'Nenhuma', 'なし', '없음'),
(15, 3, 'MovementSpeedText', 'Slow', '慢', '慢', 'Lente', 'Lenta', '遅い', '느림'),
(16, 4, 'Name', 'Archmage', '大法師', '大法师', 'Archimage', 'Arquimago', 'アークメイジ', '대마법사'),
(17, 4, 'Description', 'Casts a spell that makes towers vanish.', '施放讓塔消失的法術。', '施放让塔消失的法术。', 'Lance un sort qui fait disparaître les tours.', 'Lança um feitiço que faz as torres desaparecerem.', 'タワーを消す呪文を唱える。', '타워를 사라지게 하는 주문을 겁니다.'),
(18, 4, 'HealthText', 'None', '無', '无', 'Aucune', 'Nenhuma', 'なし', '없음'),
(19, 4, 'DefenceText', 'None', '無', '无', 'Aucune', 'Nenhuma', 'なし', '없음'),
(20, 4, 'MovementSpeedText', 'Slow', '慢', '慢', 'Lente', 'Lenta', '遅い', '느림'),
(21, 5, 'Name', 'Elementus', '元素巨靈', '元素巨灵', 'Elementus', 'Elementus', 'エレメンタス', '엘레멘투스'),
(22, 5, 'Description', 'Changes element as it walks. Beat it with the right skills.', '行走時會改變元素，用對的技能擊敗它。', '行走时会改变元素，用对的技能击败它。', 'Change d''élément en marchant. Battez-le avec les bonnes compétences.', 'Muda de elemento enquanto anda. Derrote-o com as habilidades certas.', '歩くたびに属性が変わる。適切なスキルで倒そう。', '걸을 때마다 속성이 바뀝니다. 알맞은 스킬로 물리치세요.'),
(23, 5, 'HealthText', 'Very high', '非常高', '非常高', 'Très élevée', 'Muito alta', 'とても高い', '매우 높음'),
(24, 5, 'DefenceText', 'None', '無', '无', 'Aucune', 'Nenhuma', 'なし', '없음'),
(25, 5, 'MovementSpeedText', 'Very slow', '非常慢', '非常慢', 'Très lente', 'Muito lenta', 'とても遅い', '매우 느림'),
(26, 6, 'Name', 'Treasure Goblin', '寶藏哥布林', '宝藏哥布林', 'Gobelin au trésor', 'Goblin do Tesouro', 'トレジャーゴブリン', '보물 고블린'),
(27, 6, 'Description', 'Runs past with loot. Catch it before it leaves.', '帶著寶物跑過，趁它離開前抓住它。', '带着宝物跑过，趁它离开前抓住它。', 'Passe en courant avec son butin. Attrapez-le avant qu''il parte.', 'Passa correndo com o saque. Pegue-o antes que ele fuja.', 'お宝を持って走り去る。逃げられる前に倒そう。', '전리품을 들고 달아납니다. 떠나기 전에 잡으세요.'),
(28, 6, 'HealthText', 'Medium', '中', '中', 'Moyenne', 'Média', '普通', '보통'),
(29, 6, 'DefenceText', 'None', '無', '无', 'Aucune', 'Nenhuma', 'なし', '없음'),
(30, 6, 'MovementSpeedText', 'Fast', '快', '快', 'Rapide', 'Rápida', '速い', '빠름'),
(31, 44, 'Name', 'Knome', '諾姆', '诺姆', 'Knome', 'Knome', 'ノーム', '노움'),
(32, 44, 'Description', 'Appears during events and drops event stones.', '活動期間出現，會掉落活動石。', '活动期间出现，会掉落活动石。', 'Apparaît pendant les événements et laisse tomber des pierres d''événement.', 'Aparece durante eventos e solta pedras de evento.', 'イベント中に現れ、イベントストーンを落とす。', '이벤트 중에 나타나 이벤트 스톤을 떨어뜨립니다.'),
(33, 44, 'HealthText', 'Low', '低', '低', 'Faible', 'Baixa', '低い', '낮음'),
(34, 44, 'DefenceText', 'None', '無', '无', 'Aucune', 'Nenhuma', 'なし', '없음'),
(35, 44, 'MovementSpeedText', 'Fast', '快', '快', 'Rapide', 'Rápida', '速い', '빠름'),
(36, 4, 'EnemySkillName', 'Vanish', '消失術', '消失术', 'Disparition', 'Sumiço', 'バニッシュ', '소멸'),
(37, 4, 'EnemySkillDescription', 'Makes some of your towers disappear.', '讓你的部分塔消失。', '让你的部分塔消失。', 'Fait disparaître certaines de vos tours.', 'Faz algumas de suas torres desaparecerem.', 'タワーの一部を消してしまう。', '타워 일부를 사라지게 합니다.');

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
(1, 'PlayerSkillName', 2, 'Fireball', '火球術', '火球术', 'Boule de feu', 'Bola de Fogo', 'ファイアボール', '화염구'),
(2, 'PlayerSkillDescription', 2, 'Throws a fireball that deals [AMOUNT] damage. Cooldown [COOLDOWN]s.', '投擲火球，造成[AMOUNT]點傷害。冷卻[COOLDOWN]秒。', '投掷火球，造成[AMOUNT]点伤害。冷却[COOLDOWN]秒。', 'Lance une boule de feu qui inflige [AMOUNT] dégâts. Recharge : [COOLDOWN]s.', 'Lança uma bola de fogo que causa [AMOUNT] de dano. Recarga: [COOLDOWN]s.', '[AMOUNT]のダメージを与える火の玉を投げる。クールタイム[COOLDOWN]秒。', '[AMOUNT]의 대미지를 주는 화염구를 던집니다. 재사용 대기시간 [COOLDOWN]초.'),
(3, 'PlayerSkillName', 3, 'Frost Nova', '冰霜新星', '冰霜新星', 'Nova de givre', 'Nova de Geada', 'フロストノヴァ', '서리 노바'),
(4, 'PlayerSkillDescription', 3, 'Freezes enemies for [DURATION]s and deals [AMOUNT] damage. Cooldown [COOLDOWN]s.', '冰凍敵人[DURATION]秒並造成[AMOUNT]點傷害。冷卻[COOLDOWN]秒。', '冰冻敌人[DURATION]秒并造成[AMOUNT]点伤害。冷却[COOLDOWN]秒。', 'Gèle les ennemis pendant [DURATION]s et inflige [AMOUNT] dégâts. Recharge : [COOLDOWN]s.', 'Congela os inimigos por [DURATION]s e causa [AMOUNT] de dano. Recarga: [COOLDOWN]s.', '敵を[DURATION]秒間凍らせ、[AMOUNT]のダメージを与える。クールタイム[COOLDOWN]秒。', '적을 [DURATION]초 동안 얼리고 [AMOUNT]의 대미지를 줍니다. 재사용 대기시간 [COOLDOWN]초.'),
(5, 'PlayerSkillName', 4, 'Sharp Towers', '鋒銳之塔', '锋锐之塔', 'Tours acérées', 'Torres Afiadas', 'シャープタワー', '날카로운 타워'),
(6, 'PlayerSkillDescription', 4, 'Towers deal [AMOUNT_PERCENTAGE]% more damage.', '塔的傷害提高[AMOUNT_PERCENTAGE]%。', '塔的伤害提高[AMOUNT_PERCENTAGE]%。', 'Les tours infligent [AMOUNT_PERCENTAGE]% de dégâts en plus.', 'As torres causam [AMOUNT_PERCENTAGE]% mais dano.', 'タワーのダメージが[AMOUNT_PERCENTAGE]%アップ。', '타워의 대미지가 [AMOUNT_PERCENTAGE]% 증가합니다.'),
(7, 'PlayerSkillName', 5, 'Quick Towers', '迅捷之塔', '迅捷之塔', 'Tours rapides', 'Torres Rápidas', 'クイックタワー', '신속한 타워'),
(8, 'PlayerSkillDescription', 5, 'Towers attack [AMOUNT_PERCENTAGE]% faster.', '塔的攻擊速度提高[AMOUNT_PERCENTAGE]%。', '塔的攻击速度提高[AMOUNT_PERCENTAGE]%。', 'Les tours attaquent [AMOUNT_PERCENTAGE]% plus vite.', 'As torres atacam [AMOUNT_PERCENTAGE]% mais rápido.', 'タワーの攻撃速度が[AMOUNT_PERCENTAGE]%アップ。', '타워의 공격 속도가 [AMOUNT_PERCENTAGE]% 증가합니다.'),
(9, 'PlayerSkillName', 7, 'Gem Luck', '寶石好運', '宝石好运', 'Chance aux gemmes', 'Sorte de Gemas', 'ジェムラック', '젬 행운'),
(10, 'PlayerSkillDescription', 7, 'Gem drop chance +[AMOUNT_PERCENTAGE]%.', '寶石掉落機率 +[AMOUNT_PERCENTAGE]%。', '宝石掉落几率 +[AMOUNT_PERCENTAGE]%。', 'Chance d''obtenir des gemmes +[AMOUNT_PERCENTAGE]%.', 'Chance de obter gemas +[AMOUNT_PERCENTAGE]%.', 'ジェムのドロップ率 +[AMOUNT_PERCENTAGE]%。', '젬 드롭 확률 +[AMOUNT_PERCENTAGE]%.'),
(11, 'PlayerSkillName', 8, 'Slow', '減速', '减速', 'Ralentissement', 'Lentidão', 'スロー', '감속'),
(12, 'PlayerSkillDescription', 8, 'Slows enemies by [AMOUNT_PERCENTAGE]% for [DURATION]s. Cooldown [COOLDOWN]s.', '使敵人減速[AMOUNT_PERCENTAGE]%，持續[DURATION]秒。冷卻[COOLDOWN]秒。', '使敌人减速[AMOUNT_PERCENTAGE]%，持续[DURATION]秒。冷却[COOLDOWN]秒。', 'Ralentit les ennemis de [AMOUNT_PERCENTAGE]% pendant [DURATION]s. Recharge : [COOLDOWN]s.', 'Reduz a velocidade dos inimigos em [AMOUNT_PERCENTAGE]% por [DURATION]s. Recarga: [COOLDOWN]s.', '敵の速度を[DURATION]秒間[AMOUNT_PERCENTAGE]%下げる。クールタイム[COOLDOWN]秒。', '적을 [DURATION]초 동안 [AMOUNT_PERCENTAGE]% 느리게 합니다. 재사용 대기시간 [COOLDOWN]초.'),
(13, 'PlayerSkillName', 9, 'Weaken', '弱化', '削弱', 'Affaiblir', 'Enfraquecer', '弱体化', '약화'),
(14, 'PlayerSkillDescription', 9, 'Lowers enemy defence by [AMOUNT_PERCENTAGE]% for [DURATION]s. Cooldown [COOLDOWN]s.', '降低敵人[AMOUNT_PERCENTAGE]%的防禦，持續[DURATION]秒。冷卻[COOLDOWN]秒。', '降低敌人[AMOUNT_PERCENTAGE]%的防御，持续[DURATION]秒。冷却[COOLDOWN]秒。', 'Réduit la défense des ennemis de [AMOUNT_PERCENTAGE]% pendant [DURATION]s. Recharge : [COOLDOWN]s.', 'Reduz a defesa dos inimigos em [AMOUNT_PERCENTAGE]% por [DURATION]s. Recarga: [COOLDOWN]s.', '敵の防御力を[DURATION]秒間[AMOUNT_PERCENTAGE]%下げる。クールタイム[COOLDOWN]秒。', '적의 방어력을 [DURATION]초 동안 [AMOUNT_PERCENTAGE]% 낮춥니다. 재사용 대기시간 [COOLDOWN]초.'),
(15, 'PlayerSkillName', 12, 'Gem Towers', '寶石之塔', '宝石之塔', 'Tours de gemmes', 'Torres de Gemas', 'ジェムタワー', '젬 타워'),
(16, 'PlayerSkillDescription', 12, 'Towers deal [AMOUNT_PERCENTAGE]% more damage.', '塔的傷害提高[AMOUNT_PERCENTAGE]%。', '塔的伤害提高[AMOUNT_PERCENTAGE]%。', 'Les tours infligent [AMOUNT_PERCENTAGE]% de dégâts en plus.', 'As torres causam [AMOUNT_PERCENTAGE]% mais dano.', 'タワーのダメージが[AMOUNT_PERCENTAGE]%アップ。', '타워의 대미지가 [AMOUNT_PERCENTAGE]% 증가합니다.'),
(17, 'PlayerSkillName', 13, 'Gem Speed', '寶石加速', '宝石加速', 'Vitesse des gemmes', 'Velocidade de Gemas', 'ジェムスピード', '젬 속도'),
(18, 'PlayerSkillDescription', 13, 'Towers attack [AMOUNT_PERCENTAGE]% faster.', '塔的攻擊速度提高[AMOUNT_PERCENTAGE]%。', '塔的攻击速度提高[AMOUNT_PERCENTAGE]%。', 'Les tours attaquent [AMOUNT_PERCENTAGE]% plus vite.', 'As torres atacam [AMOUNT_PERCENTAGE]% mais rápido.', 'タワーの攻撃速度が[AMOUNT_PERCENTAGE]%アップ。', '타워의 공격 속도가 [AMOUNT_PERCENTAGE]% 증가합니다.'),
(19, 'PlayerSkillName', 14, 'Double Damage', '雙倍傷害', '双倍伤害', 'Dégâts doublés', 'Dano Duplo', 'ダメージ2倍', '대미지 2배'),
(20, 'PlayerSkillDescription', 14, 'Towers deal double damage.', '塔造成雙倍傷害。', '塔造成双倍伤害。', 'Les tours infligent le double de dégâts.', 'As torres causam dano em dobro.', 'タワーのダメージが2倍になる。', '타워가 2배의 대미지를 줍니다.'),
(21, 'PlayerSkillName', 15, 'Double Coins', '雙倍金幣', '双倍金币', 'Pièces doublées', 'Moedas em Dobro', 'コイン2倍', '코인 2배'),
(22, 'PlayerSkillDescription', 15, 'Enemies drop double coins.', '敵人掉落雙倍金幣。', '敌人掉落双倍金币。', 'Les ennemis laissent tomber deux fois plus de pièces.', 'Os inimigos soltam o dobro de moedas.', '敵が落とすコインが2倍になる。', '적이 코인을 2배로 떨어뜨립니다.'),
(23, 'PlayerSkillName', 16, 'Thunder', '雷霆', '雷霆', 'Tonnerre', 'Trovão', 'サンダー', '천둥'),
(24, 'PlayerSkillDescription', 16, 'Deals [AMOUNT] damage that ignores defence. Cooldown [COOLDOWN]s.', '造成[AMOUNT]點無視防禦的傷害。冷卻[COOLDOWN]秒。', '造成[AMOUNT]点无视防御的伤害。冷却[COOLDOWN]秒。', 'Inflige [AMOUNT] dégâts qui ignorent la défense. Recharge : [COOLDOWN]s.', 'Causa [AMOUNT] de dano que ignora a defesa. Recarga: [COOLDOWN]s.', '防御力を無視する[AMOUNT]のダメージを与える。クールタイム[COOLDOWN]秒。', '방어력을 무시하는 [AMOUNT]의 대미지를 줍니다. 재사용 대기시간 [COOLDOWN]초.'),
(25, 'PlayerSkillName', 17, 'Double Gems', '雙倍寶石', '双倍宝石', 'Gemmes doublées', 'Gemas em Dobro', 'ジェム2倍', '젬 2배'),
(26, 'PlayerSkillDescription', 17, 'Enemies drop double gems.', '敵人掉落雙倍寶石。', '敌人掉落双倍宝石。', 'Les ennemis laissent tomber deux fois plus de gemmes.', 'Os inimigos soltam o dobro de gemas.', '敵が落とすジェムが2倍になる。', '적이 젬을 2배로 떨어뜨립니다.'),
(27, 'PlayerSkillName', 18, 'Sturdy Walls', '堅固城牆', '坚固城墙', 'Murs solides', 'Muros Resistentes', '頑丈な壁', '튼튼한 벽'),
(28, 'PlayerSkillDescription', 18, 'Obstacles have [AMOUNT] durability.', '障礙物擁有[AMOUNT]點耐久度。', '障碍物拥有[AMOUNT]点耐久度。', 'Les obstacles ont [AMOUNT] de résistance.', 'Os obstáculos têm [AMOUNT] de durabilidade.', '障害物の耐久力が[AMOUNT]になる。', '장애물 내구도 [AMOUNT].'),
(29, 'PlayerSkillName', 19, 'Rebuild', '重建', '重建', 'Reconstruction', 'Reconstruir', '再建', '재건'),
(30, 'PlayerSkillDescription', 19, 'Restores all damaged obstacles.', '修復所有受損的障礙物。', '修复所有受损的障碍物。', 'Restaure tous les obstacles endommagés.', 'Restaura todos os obstáculos danificados.', '壊れた障害物をすべて修復する。', '손상된 장애물을 모두 복구합니다.'),
(31, 'PlayerSkillName', 20, 'Fire Mastery', '火系精通', '火系精通', 'Maîtrise du feu', 'Maestria do Fogo', '炎マスタリー', '화염 마스터리'),
(32, 'PlayerSkillDescription', 20, 'Fire damage +[AMOUNT_PERCENTAGE]%.', '火系傷害 +[AMOUNT_PERCENTAGE]%。', '火系伤害 +[AMOUNT_PERCENTAGE]%。', 'Dégâts de feu +[AMOUNT_PERCENTAGE]%.', 'Dano de fogo +[AMOUNT_PERCENTAGE]%.', '炎ダメージ +[AMOUNT_PERCENTAGE]%。', '화염 대미지 +[AMOUNT_PERCENTAGE]%.'),
(33, 'PlayerSkillName', 21, 'Lightning Mastery', '雷系精通', '雷系精通', 'Maîtrise de la foudre', 'Maestria do Raio', '雷マスタリー', '번개 마스터리'),
(34, 'PlayerSkillDescription', 21, 'Lightning damage +[AMOUNT_PERCENTAGE]%.', '雷系傷害 +[AMOUNT_PERCENTAGE]%。', '雷系伤害 +[AMOUNT_PERCENTAGE]%。', 'Dégâts de foudre +[AMOUNT_PERCENTAGE]%.', 'Dano de raio +[AMOUNT_PERCENTAGE]%.', '雷ダメージ +[AMOUNT_PERCENTAGE]%。', '번개 대미지 +[AMOUNT_PERCENTAGE]%.'),
(35, 'PlayerSkillName', 22, 'Ice Mastery', '冰系精通', '冰系精通', 'Maîtrise de la glace', 'Maestria do Gelo', '氷マスタリー', '얼음 마스터리'),
(36, 'PlayerSkillDescription', 22, 'Ice damage +[AMOUNT_PERCENTAGE]%.', '冰系傷害 +[AMOUNT_PERCENTAGE]%。', '冰系伤害 +[AMOUNT_PERCENTAGE]%。', 'Dégâts de glace +[AMOUNT_PERCENTAGE]%.', 'Dano de gelo +[AMOUNT_PERCENTAGE]%.', '氷ダメージ +[AMOUNT_PERCENTAGE]%。', '얼음 대미지 +[AMOUNT_PERCENTAGE]%.'),
(37, 'SalesmanOfferDescription', 1, 'Trade coins for gems.', '用金幣換取寶石。', '用金币换取宝石。', 'Échangez des pièces contre des gemmes.', 'Troque moedas por gemas.', 'コインをジェムと交換。', '코인을 젬으로 교환합니다.'),
(38, 'SalesmanOfferDialog', 1, 'Gems for your coins, friend?', '朋友，要用金幣換寶石嗎？', '朋友，要用金币换宝石吗？', 'Des gemmes contre vos pièces, l''ami ?', 'Gemas pelas suas moedas, amigo?', 'コインをジェムと交換しないかい？', '친구, 코인을 젬으로 바꿔 볼래?'),
(39, 'SalesmanOfferDescription', 2, 'Trade coins for orbs.', '用金幣換取寶珠。', '用金币换取宝珠。', 'Échangez des pièces contre des orbes.', 'Troque moedas por orbes.', 'コインをオーブと交換。', '코인을 오브로 교환합니다.'),
(40, 'SalesmanOfferDialog', 2, 'Orbs! Fresh orbs!', '寶珠！新鮮的寶珠！', '宝珠！新鲜的宝珠！', 'Des orbes ! Des orbes tout frais !', 'Orbes! Orbes fresquinhos!', 'オーブ！新鮮なオーブだよ！', '오브! 싱싱한 오브 있어요!'),
(41, 'SalesmanOfferDescription', 3, 'Trade coins for event stones.', '用金幣換取活動石。', '用金币换取活动石。', 'Échangez des pièces contre des pierres d''événement.', 'Troque moedas por pedras de evento.', 'コインをイベントストーンと交換。', '코인을 이벤트 스톤으로 교환합니다.'),
(42, 'SalesmanOfferDialog', 3, 'Rare stones, only while the event lasts!', '稀有石頭，活動期間限定！', '稀有石头，活动期间限定！', 'Des pierres rares, seulement pendant l''événement !', 'Pedras raras, só enquanto durar o evento!', 'イベント期間限定のレアなストーンだよ！', '이벤트 기간에만 파는 희귀한 스톤!'),
(43, 'BonusDescription', 1, 'Coins for your trouble.', '辛苦了，這些金幣給你。', '辛苦了，这些金币给你。', 'Des pièces pour votre peine.', 'Moedas pelo seu esforço.', 'お疲れさまのコイン。', '수고에 대한 코인.'),
(44, 'BonusDialog', 1, 'Watch a video and take these coins!', '看個影片，收下這些金幣吧！', '看个视频，收下这些金币吧！', 'Regardez une vidéo et prenez ces pièces !', 'Assista a um vídeo e leve estas moedas!', '動画を見てコインをもらおう！', '영상을 보고 코인을 받아 가세요!'),
(45, 'BonusDescription', 2, 'A few shiny gems.', '幾顆閃亮的寶石。', '几颗闪亮的宝石。', 'Quelques gemmes brillantes.', 'Algumas gemas brilhantes.', 'キラキラのジェムを少し。', '반짝이는 젬 몇 개.'),
(46, 'BonusDialog', 2, 'Watch a video for free gems!', '看影片領取免費寶石！', '看视频领取免费宝石！', 'Regardez une vidéo pour des gemmes gratuites !', 'Assista a um vídeo e ganhe gemas grátis!', '動画を見て無料ジェムをゲット！', '영상을 보고 무료 젬을 받으세요!'),
(47, 'BonusDescription', 3, 'A bag of orbs.', '一袋寶珠。', '一袋宝珠。', 'Un sac d''orbes.', 'Um saco de orbes.', 'オーブ入りの袋。', '오브 한 자루.'),
(48, 'BonusDialog', 3, 'Watch a video for free orbs!', '看影片領取免費寶珠！', '看视频领取免费宝珠！', 'Regardez une vidéo pour des orbes gratuits !', 'Assista a um vídeo e ganhe orbes grátis!', '動画を見て無料オーブをゲット！', '영상을 보고 무료 오브를 받으세요!'),
(49, 'BonusDescription', 4, 'Double tower damage.', '塔的傷害加倍。', '塔的伤害加倍。', 'Dégâts des tours doublés.', 'Dano das torres em dobro.', 'タワーのダメージ2倍。', '타워 대미지 2배.'),
(50, 'BonusDialog', 4, 'Watch a video to power up your towers!', '看影片強化你的塔！', '看视频强化你的塔！', 'Regardez une vidéo pour renforcer vos tours !', 'Assista a um vídeo para fortalecer suas torres!', '動画を見てタワーをパワーアップ！', '영상을 보고 타워를 강화하세요!'),
(51, 'BonusDescription', 5, 'Double coins from enemies.', '敵人掉落的金幣加倍。', '敌人掉落的金币加倍。', 'Pièces des ennemis doublées.', 'Moedas dos inimigos em dobro.', '敵から得るコインが2倍。', '적에게서 얻는 코인 2배.'),
(52, 'BonusDialog', 5, 'Watch a video to double your coins!', '看影片讓金幣加倍！', '看视频让金币加倍！', 'Regardez une vidéo pour doubler vos pièces !', 'Assista a um vídeo para dobrar suas moedas!', '動画を見てコインを2倍にしよう！', '영상을 보고 코인을 2배로 받으세요!'),
(53, 'BonusDescription', 6, 'Event stones.', '活動石。', '活动石。', 'Pierres d''événement.', 'Pedras de evento.', 'イベントストーン。', '이벤트 스톤.'),
(54, 'BonusDialog', 6, 'Watch a video for event stones!', '看影片領取活動石！', '看视频领取活动石！', 'Regardez une vidéo pour des pierres d''événement !', 'Assista a um vídeo e ganhe pedras de evento!', '動画を見てイベントストーンをゲット！', '영상을 보고 이벤트 스톤을 받으세요!'),
(55, 'StoreProductName', 101, 'Coin Pack', '金幣包', '金币包', 'Pack de pièces', 'Pacote de Moedas', 'コインパック', '코인 팩'),
(56, 'StoreProductName', 102, 'Gem Pack', '寶石包', '宝石包', 'Pack de gemmes', 'Pacote de Gemas', 'ジェムパック', '젬 팩'),
(57, 'StoreProductName', 103, 'Orb Pack', '寶珠包', '宝珠包', 'Pack d''orbes', 'Pacote de Orbes', 'オーブパック', '오브 팩'),
(58, 'StoreProductName', 104, 'Power Stone Pack', '能量石包', '能量石包', 'Pack de pierres de puissance', 'Pacote de Pedras de Poder', 'パワーストーンパック', '파워 스톤 팩'),
(59, 'StoreProductName', 201, 'Treasure Package', '寶藏大禮包', '宝藏大礼包', 'Pack trésor', 'Pacote do Tesouro', 'お宝パッケージ', '보물 패키지'),
(60, 'StoreProductName', 301, 'Starter Bundle', '入門禮包', '入门礼包', 'Lot de départ', 'Kit Inicial', 'スターターセット', '스타터 번들'),
(61, 'StoreProductName', 302, 'Hero Bundle', '英雄禮包', '英雄礼包', 'Lot du héros', 'Kit do Herói', 'ヒーローセット', '영웅 번들'),
(62, 'StoreProductName', 303, 'Legend Bundle', '傳說禮包', '传说礼包', 'Lot de légende', 'Kit da Lenda', 'レジェンドセット', '전설 번들'),
(63, 'StoreProductName', 401, 'Double Speed', '雙倍速', '双倍速', 'Vitesse double', 'Velocidade Dupla', '2倍速', '2배속'),
(64, 'StoreProductDescription', 401, 'Play at double speed forever.', '永久以雙倍速遊玩。', '永久以双倍速游玩。', 'Jouez en vitesse double pour toujours.', 'Jogue em velocidade dupla para sempre.', 'ずっと2倍速でプレイできる。', '영원히 2배속으로 플레이하세요.'),
(65, 'StoreProductName', 305, 'Speedster Bundle', '極速禮包', '极速礼包', 'Lot du sprinteur', 'Kit Velocista', 'スピードスターセット', '스피드스터 번들'),
(66, 'StoreProductName', 306, 'Newcomer Bundle', '新人禮包', '新人礼包', 'Lot du débutant', 'Kit do Novato', 'ビギナーセット', '신규 유저 번들'),
(67, 'StoreProductName', 304, 'Seller Bundle', '商人禮包', '商人礼包', 'Lot du marchand', 'Kit do Mercador', '商人セット', '상인 번들'),
(68, 'StoreProductDescription', 304, 'Coins, gems and double speed, just for you!', '金幣、寶石和雙倍速，專屬於你！', '金币、宝石和双倍速，专属于你！', 'Des pièces, des gemmes et la vitesse double, rien que pour vous !', 'Moedas, gemas e velocidade dupla, só para você!', 'コイン、ジェム、2倍速をあなただけに！', '코인, 젬, 2배속을 당신만을 위해!'),
(69, 'StoreProductName', 1001, 'Stone Pouch', '石頭小袋', '石头小袋', 'Bourse de pierres', 'Bolsa de Pedras', 'ストーンポーチ', '스톤 주머니'),
(70, 'StoreProductName', 1002, 'Stone Chest', '石頭寶箱', '石头宝箱', 'Coffre de pierres', 'Baú de Pedras', 'ストーン宝箱', '스톤 상자'),
(71, 'AchievementName', 1, 'Summoner', '召喚師', '召唤师', 'Invocateur', 'Invocador', '召喚士', '소환사'),
(72, 'AchievementDescription', 1, 'Summon 10 tower pieces.', '召喚10個塔碎片。', '召唤10个塔碎片。', 'Invoquez 10 fragments de tour.', 'Invoque 10 fragmentos de torre.', 'タワーのかけらを10個召喚する。', '타워 조각 10개를 소환하세요.'),
(73, 'AchievementName', 2, 'Defender', '防衛者', '防卫者', 'Défenseur', 'Defensor', 'ディフェンダー', '방어자'),
(74, 'AchievementDescription', 2, 'Clear 10 waves.', '完成10波。', '完成10波。', 'Terminez 10 vagues.', 'Conclua 10 ondas.', 'ウェーブを10回クリアする。', '웨이브 10개를 클리어하세요.'),
(75, 'AchievementName', 3, 'Slayer', '屠戮者', '屠戮者', 'Tueur', 'Matador', 'スレイヤー', '학살자'),
(76, 'AchievementDescription', 3, 'Defeat 100 enemies.', '擊敗100名敵人。', '击败100名敌人。', 'Battez 100 ennemis.', 'Derrote 100 inimigos.', '敵を100体倒す。', '적 100마리를 처치하세요.'),
(77, 'AchievementName', 4, 'Viewer', '觀眾', '观众', 'Spectateur', 'Espectador', '視聴者', '시청자'),
(78, 'AchievementDescription', 4, 'Watch 3 videos.', '觀看3部影片。', '观看3个视频。', 'Regardez 3 vidéos.', 'Assista a 3 vídeos.', '動画を3本見る。', '영상 3개를 시청하세요.');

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
(1, 1, 'Name', 'Orb Tower', '寶珠塔', '宝珠塔', 'Tour d''orbes', 'Torre de Orbes', 'オーブタワー', '오브 타워'),
(2, 1, 'Description', 'A common tower.', '一座普通級塔。', '一座普通级塔。', 'Une tour commune.', 'Uma torre comum.', 'コモンのタワー。', '일반 타워입니다.'),
(3, 1, 'TowerAttackDescription', 'Deals [ATTACK] damage every [TIME]s.', '每[TIME]秒造成[ATTACK]點傷害。', '每[TIME]秒造成[ATTACK]点伤害。', 'Inflige [ATTACK] dégâts toutes les [TIME]s.', 'Causa [ATTACK] de dano a cada [TIME]s.', '[TIME]秒ごとに[ATTACK]のダメージを与える。', '[TIME]초마다 [ATTACK]의 대미지를 줍니다.'),
(4, 1, 'TowerSkillName', 'Power Shot', '強力射擊', '强力射击', 'Tir puissant', 'Tiro Poderoso', 'パワーショット', '파워 샷'),
(5, 1, 'TowerSkillDescription', 'Every [TIME]s deals [ATTACK_MULTIPLIER]% attack damage.', '每[TIME]秒造成[ATTACK_MULTIPLIER]%攻擊力的傷害。', '每[TIME]秒造成[ATTACK_MULTIPLIER]%攻击力的伤害。', 'Toutes les [TIME]s, inflige des dégâts égaux à [ATTACK_MULTIPLIER]% de l''attaque.', 'A cada [TIME]s, causa dano igual a [ATTACK_MULTIPLIER]% do ataque.', '[TIME]秒ごとに攻撃力の[ATTACK_MULTIPLIER]%のダメージを与える。', '[TIME]초마다 공격력의 [ATTACK_MULTIPLIER]% 대미지를 줍니다.'),
(6, 2, 'Name', 'Pebble Tower', '卵石塔', '卵石塔', 'Tour de galets', 'Torre de Seixos', 'ペブルタワー', '조약돌 타워'),
(7, 2, 'Description', 'A common tower.', '一座普通級塔。', '一座普通级塔。', 'Une tour commune.', 'Uma torre comum.', 'コモンのタワー。', '일반 타워입니다.'),
(8, 2, 'TowerAttackDescription', 'Deals [ATTACK] damage every [TIME]s.', '每[TIME]秒造成[ATTACK]點傷害。', '每[TIME]秒造成[ATTACK]点伤害。', 'Inflige [ATTACK] dégâts toutes les [TIME]s.', 'Causa [ATTACK] de dano a cada [TIME]s.', '[TIME]秒ごとに[ATTACK]のダメージを与える。', '[TIME]초마다 [ATTACK]의 대미지를 줍니다.'),
(9, 2, 'TowerSkillName', 'Power Shot', '強力射擊', '强力射击', 'Tir puissant', 'Tiro Poderoso', 'パワーショット', '파워 샷'),
(10, 2, 'TowerSkillDescription', 'Every [TIME]s deals [ATTACK_MULTIPLIER]% attack damage.', '每[TIME]秒造成[ATTACK_MULTIPLIER]%攻擊力的傷害。', '每[TIME]秒造成[ATTACK_MULTIPLIER]%攻击力的伤害。', 'Toutes les [TIME]s, inflige des dégâts égaux à [ATTACK_MULTIPLIER]% de l''attaque.', 'A cada [TIME]s, causa dano igual a [ATTACK_MULTIPLIER]% do ataque.', '[TIME]秒ごとに攻撃力の[ATTACK_MULTIPLIER]%のダメージを与える。', '[TIME]초마다 공격력의 [ATTACK_MULTIPLIER]% 대미지를 줍니다.'),
(11, 3, 'Name', 'Spark Tower', '火花塔', '火花塔', 'Tour d''étincelles', 'Torre de Faíscas', 'スパークタワー', '스파크 타워'),
(12, 3, 'Description', 'A common tower.', '一座普通級塔。', '一座普通级塔。', 'Une tour commune.', 'Uma torre comum.', 'コモンのタワー。', '일반 타워입니다.'),
(13, 3, 'TowerAttackDescription', 'Deals [ATTACK] damage every [TIME]s.', '每[TIME]秒造成[ATTACK]點傷害。', '每[TIME]秒造成[ATTACK]点伤害。', 'Inflige [ATTACK] dégâts toutes les [TIME]s.', 'Causa [ATTACK] de dano a cada [TIME]s.', '[TIME]秒ごとに[ATTACK]のダメージを与える。', '[TIME]초마다 [ATTACK]의 대미지를 줍니다.'),
(14, 3, 'TowerSkillName', 'Power Shot', '強力射擊', '强力射击', 'Tir puissant', 'Tiro Poderoso', 'パワーショット', '파워 샷'),
(15, 3, 'TowerSkillDescription', 'Every [TIME]s deals [ATTACK_MULTIPLIER]% attack damage.', '每[TIME]秒造成[ATTACK_MULTIPLIER]%攻擊力的傷害。', '每[TIME]秒造成[ATTACK_MULTIPLIER]%攻击力的伤害。', 'Toutes les [TIME]s, inflige des dégâts égaux à [ATTACK_MULTIPLIER]% de l''attaque.', 'A cada [TIME]s, causa dano igual a [ATTACK_MULTIPLIER]% do ataque.', '[TIME]秒ごとに攻撃力の[ATTACK_MULTIPLIER]%のダメージを与える。', '[TIME]초마다 공격력의 [ATTACK_MULTIPLIER]% 대미지를 줍니다.'),
(16, 5, 'Name', 'Biter Tower', '撕咬塔', '撕咬塔', 'Tour mordeuse', 'Torre Mordedora', 'バイタータワー', '바이터 타워'),
(17, 5, 'Description', 'A rare tower.', '一座稀有級塔。', '一座稀有级塔。', 'Une tour rare.', 'Uma torre rara.', 'レアのタワー。', '희귀 타워입니다.'),
(18, 5, 'TowerAttackDescription', 'Deals [ATTACK] damage every [TIME]s.', '每[TIME]秒造成[ATTACK]點傷害。', '每[TIME]秒造成[ATTACK]点伤害。', 'Inflige [ATTACK] dégâts toutes les [TIME]s.', 'Causa [ATTACK] de dano a cada [TIME]s.', '[TIME]秒ごとに[ATTACK]のダメージを与える。', '[TIME]초마다 [ATTACK]의 대미지를 줍니다.'),
(19, 5, 'TowerSkillName', 'Sticky Bite', '黏液撕咬', '黏液撕咬', 'Morsure collante', 'Mordida Grudenta', 'ネバネババイト', '끈끈한 물기'),
(20, 5, 'TowerSkillDescription', 'Every [TIME]s slows an enemy by [AMOUNT]% for [DURATION]s.', '每[TIME]秒使一名敵人減速[AMOUNT]%，持續[DURATION]秒。', '每[TIME]秒使一名敌人减速[AMOUNT]%，持续[DURATION]秒。', 'Toutes les [TIME]s, ralentit un ennemi de [AMOUNT]% pendant [DURATION]s.', 'A cada [TIME]s, reduz a velocidade de um inimigo em [AMOUNT]% por [DURATION]s.', '[TIME]秒ごとに敵1体の速度を[DURATION]秒間[AMOUNT]%下げる。', '[TIME]초마다 적 하나를 [DURATION]초 동안 [AMOUNT]% 느리게 합니다.'),
(21, 6, 'Name', 'Rock Tower', '岩石塔', '岩石塔', 'Tour de roche', 'Torre de Rocha', 'ロックタワー', '바위 타워'),
(22, 6, 'Description', 'A common tower.', '一座普通級塔。', '一座普通级塔。', 'Une tour commune.', 'Uma torre comum.', 'コモンのタワー。', '일반 타워입니다.'),
(23, 6, 'TowerAttackDescription', 'Deals [ATTACK] damage every [TIME]s.', '每[TIME]秒造成[ATTACK]點傷害。', '每[TIME]秒造成[ATTACK]点伤害。', 'Inflige [ATTACK] dégâts toutes les [TIME]s.', 'Causa [ATTACK] de dano a cada [TIME]s.', '[TIME]秒ごとに[ATTACK]のダメージを与える。', '[TIME]초마다 [ATTACK]의 대미지를 줍니다.'),
(24, 6, 'TowerSkillName', 'Shockwave', '震波', '震波', 'Onde de choc', 'Onda de Choque', '衝撃波', '충격파'),
(25, 6, 'TowerSkillDescription', 'Every [TIME]s deals [ATTACK_MULTIPLIER]% attack damage around the target.', '每[TIME]秒對目標周圍造成[ATTACK_MULTIPLIER]%攻擊力的傷害。', '每[TIME]秒对目标周围造成[ATTACK_MULTIPLIER]%攻击力的伤害。', 'Toutes les [TIME]s, inflige des dégâts égaux à [ATTACK_MULTIPLIER]% de l''attaque autour de la cible.', 'A cada [TIME]s, causa dano igual a [ATTACK_MULTIPLIER]% do ataque ao redor do alvo.', '[TIME]秒ごとに対象の周囲に攻撃力の[ATTACK_MULTIPLIER]%のダメージを与える。', '[TIME]초마다 대상 주변에 공격력의 [ATTACK_MULTIPLIER]% 대미지를 줍니다.'),
(26, 7, 'Name', 'War Drum', '戰鼓', '战鼓', 'Tambour de guerre', 'Tambor de Guerra', 'ウォードラム', '전쟁 북'),
(27, 7, 'Description', 'A rare tower.', '一座稀有級塔。', '一座稀有级塔。', 'Une tour rare.', 'Uma torre rara.', 'レアのタワー。', '희귀 타워입니다.'),
(28, 7, 'TowerAttackDescription', 'Buffs the towers next to it.', '強化相鄰的塔。', '强化相邻的塔。', 'Renforce les tours adjacentes.', 'Fortalece as torres adjacentes.', '隣のタワーを強化する。', '인접한 타워를 강화합니다.'),
(29, 7, 'TowerSkillName', 'War Beat', '戰鬥節拍', '战斗节拍', 'Rythme de guerre', 'Batida de Guerra', 'ウォービート', '전쟁 북소리'),
(30, 7, 'TowerSkillDescription', 'Every [TIME]s adjacent towers gain attack (buff level [SKILL_PERCENTAGE]) for [DURATION]s.', '每[TIME]秒提升相鄰塔的攻擊（強化等級[SKILL_PERCENTAGE]），持續[DURATION]秒。', '每[TIME]秒提升相邻塔的攻击（强化等级[SKILL_PERCENTAGE]），持续[DURATION]秒。', 'Toutes les [TIME]s, les tours adjacentes gagnent de l''attaque (niveau de bonus [SKILL_PERCENTAGE]) pendant [DURATION]s.', 'A cada [TIME]s, as torres adjacentes ganham ataque (nível de bônus [SKILL_PERCENTAGE]) por [DURATION]s.', '[TIME]秒ごとに隣接するタワーの攻撃力を[DURATION]秒間アップ（バフレベル[SKILL_PERCENTAGE]）。', '[TIME]초마다 인접한 타워의 공격력을 [DURATION]초 동안 올립니다(버프 레벨 [SKILL_PERCENTAGE]).'),
(31, 8, 'Name', 'Frost Tower', '冰霜塔', '冰霜塔', 'Tour de givre', 'Torre de Geada', 'フロストタワー', '서리 타워'),
(32, 8, 'Description', 'A rare ice tower.', '一座稀有級冰系塔。', '一座稀有级冰系塔。', 'Une tour de glace rare.', 'Uma torre de gelo rara.', 'レアの氷タワー。', '희귀 얼음 타워입니다.'),
(33, 8, 'TowerAttackDescription', 'Deals [ATTACK] damage every [TIME]s.', '每[TIME]秒造成[ATTACK]點傷害。', '每[TIME]秒造成[ATTACK]点伤害。', 'Inflige [ATTACK] dégâts toutes les [TIME]s.', 'Causa [ATTACK] de dano a cada [TIME]s.', '[TIME]秒ごとに[ATTACK]のダメージを与える。', '[TIME]초마다 [ATTACK]의 대미지를 줍니다.'),
(34, 8, 'TowerSkillName', 'Frost Bolt', '冰霜箭', '冰霜箭', 'Éclair de givre', 'Seta de Geada', 'フロストボルト', '서리 화살'),
(35, 8, 'TowerSkillDescription', 'Every [TIME]s freezes an enemy for [DURATION]s.', '每[TIME]秒冰凍一名敵人，持續[DURATION]秒。', '每[TIME]秒冰冻一名敌人，持续[DURATION]秒。', 'Toutes les [TIME]s, gèle un ennemi pendant [DURATION]s.', 'A cada [TIME]s, congela um inimigo por [DURATION]s.', '[TIME]秒ごとに敵1体を[DURATION]秒間凍らせる。', '[TIME]초마다 적 하나를 [DURATION]초 동안 얼립니다.'),
(36, 9, 'Name', 'Wind Chime', '風鈴', '风铃', 'Carillon éolien', 'Sino dos Ventos', 'ウィンドチャイム', '윈드 차임'),
(37, 9, 'Description', 'A rare tower.', '一座稀有級塔。', '一座稀有级塔。', 'Une tour rare.', 'Uma torre rara.', 'レアのタワー。', '희귀 타워입니다.'),
(38, 9, 'TowerAttackDescription', 'Buffs the towers next to it.', '強化相鄰的塔。', '强化相邻的塔。', 'Renforce les tours adjacentes.', 'Fortalece as torres adjacentes.', '隣のタワーを強化する。', '인접한 타워를 강화합니다.'),
(39, 9, 'TowerSkillName', 'Tailwind', '順風', '顺风', 'Vent arrière', 'Vento a Favor', '追い風', '순풍'),
(40, 9, 'TowerSkillDescription', 'Every [TIME]s adjacent towers gain speed (buff level [SKILL_PERCENTAGE]) for [DURATION]s.', '每[TIME]秒提升相鄰塔的速度（強化等級[SKILL_PERCENTAGE]），持續[DURATION]秒。', '每[TIME]秒提升相邻塔的速度（强化等级[SKILL_PERCENTAGE]），持续[DURATION]秒。', 'Toutes les [TIME]s, les tours adjacentes gagnent de la vitesse (niveau de bonus [SKILL_PERCENTAGE]) pendant [DURATION]s.', 'A cada [TIME]s, as torres adjacentes ganham velocidade (nível de bônus [SKILL_PERCENTAGE]) por [DURATION]s.', '[TIME]秒ごとに隣接するタワーのスピードを[DURATION]秒間アップ（バフレベル[SKILL_PERCENTAGE]）。', '[TIME]초마다 인접한 타워의 속도를 [DURATION]초 동안 올립니다(버프 레벨 [SKILL_PERCENTAGE]).'),
(41, 12, 'Name', 'Boulder Tower', '巨石塔', '巨石塔', 'Tour de rochers', 'Torre de Pedregulhos', 'ボルダータワー', '거석 타워'),
(42, 12, 'Description', 'A rare tower.', '一座稀有級塔。', '一座稀有级塔。', 'Une tour rare.', 'Uma torre rara.', 'レアのタワー。', '희귀 타워입니다.'),
(43, 12, 'TowerAttackDescription', 'Deals [ATTACK] damage every [TIME]s.', '每[TIME]秒造成[ATTACK]點傷害。', '每[TIME]秒造成[ATTACK]点伤害。', 'Inflige [ATTACK] dégâts toutes les [TIME]s.', 'Causa [ATTACK] de dano a cada [TIME]s.', '[TIME]秒ごとに[ATTACK]のダメージを与える。', '[TIME]초마다 [ATTACK]의 대미지를 줍니다.'),
(44, 12, 'TowerSkillName', 'Power Shot', '強力射擊', '强力射击', 'Tir puissant', 'Tiro Poderoso', 'パワーショット', '파워 샷'),
(45, 12, 'TowerSkillDescription', 'Every [TIME]s deals [ATTACK_MULTIPLIER]% attack damage.', '每[TIME]秒造成[ATTACK_MULTIPLIER]%攻擊力的傷害。', '每[TIME]秒造成[ATTACK_MULTIPLIER]%攻击力的伤害。', 'Toutes les [TIME]s, inflige des dégâts égaux à [ATTACK_MULTIPLIER]% de l''attaque.', 'A cada [TIME]s, causa dano igual a [ATTACK_MULTIPLIER]% do ataque.', '[TIME]秒ごとに攻撃力の[ATTACK_MULTIPLIER]%のダメージを与える。', '[TIME]초마다 공격력의 [ATTACK_MULTIPLIER]% 대미지를 줍니다.'),
(46, 13, 'Name', 'Phoenix Tower', '鳳凰塔', '凤凰塔', 'Tour du phénix', 'Torre Fênix', 'フェニックスタワー', '불사조 타워'),
(47, 13, 'Description', 'A legendary fire tower.', '一座傳說級火系塔。', '一座传说级火系塔。', 'Une tour de feu légendaire.', 'Uma torre de fogo lendária.', 'レジェンドの炎タワー。', '전설 화염 타워입니다.'),
(48, 13, 'TowerAttackDescription', 'Deals [ATTACK] damage every [TIME]s.', '每[TIME]秒造成[ATTACK]點傷害。', '每[TIME]秒造成[ATTACK]点伤害。', 'Inflige [ATTACK] dégâts toutes les [TIME]s.', 'Causa [ATTACK] de dano a cada [TIME]s.', '[TIME]秒ごとに[ATTACK]のダメージを与える。', '[TIME]초마다 [ATTACK]의 대미지를 줍니다.'),
(49, 13, 'TowerSkillName', 'Power Shot', '強力射擊', '强力射击', 'Tir puissant', 'Tiro Poderoso', 'パワーショット', '파워 샷'),
(50, 13, 'TowerSkillDescription', 'Every [TIME]s deals [ATTACK_MULTIPLIER]% attack damage.', '每[TIME]秒造成[ATTACK_MULTIPLIER]%攻擊力的傷害。', '每[TIME]秒造成[ATTACK_MULTIPLIER]%攻击力的伤害。', 'Toutes les [TIME]s, inflige des dégâts égaux à [ATTACK_MULTIPLIER]% de l''attaque.', 'A cada [TIME]s, causa dano igual a [ATTACK_MULTIPLIER]% do ataque.', '[TIME]秒ごとに攻撃力の[ATTACK_MULTIPLIER]%のダメージを与える。', '[TIME]초마다 공격력의 [ATTACK_MULTIPLIER]% 대미지를 줍니다.'),
(51, 15, 'Name', 'Glacier Tower', '冰川塔', '冰川塔', 'Tour glaciaire', 'Torre Glacial', 'グレイシャータワー', '빙하 타워'),
(52, 15, 'Description', 'A epic ice tower.', '一座史詩級冰系塔。', '一座史诗级冰系塔。', 'Une tour de glace épique.', 'Uma torre de gelo épica.', 'エピックの氷タワー。', '에픽 얼음 타워입니다.'),
(53, 15, 'TowerAttackDescription', 'Deals [ATTACK] damage every [TIME]s.', '每[TIME]秒造成[ATTACK]點傷害。', '每[TIME]秒造成[ATTACK]点伤害。', 'Inflige [ATTACK] dégâts toutes les [TIME]s.', 'Causa [ATTACK] de dano a cada [TIME]s.', '[TIME]秒ごとに[ATTACK]のダメージを与える。', '[TIME]초마다 [ATTACK]의 대미지를 줍니다.'),
(54, 15, 'TowerSkillName', 'Blizzard', '暴風雪', '暴风雪', 'Blizzard', 'Nevasca', 'ブリザード', '눈보라'),
(55, 15, 'TowerSkillDescription', 'Every [TIME]s freezes enemies around the target for [DURATION]s.', '每[TIME]秒冰凍目標周圍的敵人，持續[DURATION]秒。', '每[TIME]秒冰冻目标周围的敌人，持续[DURATION]秒。', 'Toutes les [TIME]s, gèle les ennemis autour de la cible pendant [DURATION]s.', 'A cada [TIME]s, congela os inimigos ao redor do alvo por [DURATION]s.', '[TIME]秒ごとに対象の周囲の敵を[DURATION]秒間凍らせる。', '[TIME]초마다 대상 주변의 적을 [DURATION]초 동안 얼립니다.'),
(56, 16, 'Name', 'Flame Tower', '火焰塔', '火焰塔', 'Tour de flammes', 'Torre de Chamas', 'フレイムタワー', '화염 타워'),
(57, 16, 'Description', 'A epic fire tower.', '一座史詩級火系塔。', '一座史诗级火系塔。', 'Une tour de feu épique.', 'Uma torre de fogo épica.', 'エピックの炎タワー。', '에픽 화염 타워입니다.'),
(58, 16, 'TowerAttackDescription', 'Deals [ATTACK] damage every [TIME]s.', '每[TIME]秒造成[ATTACK]點傷害。', '每[TIME]秒造成[ATTACK]点伤害。', 'Inflige [ATTACK] dégâts toutes les [TIME]s.', 'Causa [ATTACK] de dano a cada [TIME]s.', '[TIME]秒ごとに[ATTACK]のダメージを与える。', '[TIME]초마다 [ATTACK]의 대미지를 줍니다.'),
(59, 16, 'TowerSkillName', 'Power Shot', '強力射擊', '强力射击', 'Tir puissant', 'Tiro Poderoso', 'パワーショット', '파워 샷'),
(60, 16, 'TowerSkillDescription', 'Every [TIME]s deals [ATTACK_MULTIPLIER]% attack damage.', '每[TIME]秒造成[ATTACK_MULTIPLIER]%攻擊力的傷害。', '每[TIME]秒造成[ATTACK_MULTIPLIER]%攻击力的伤害。', 'Toutes les [TIME]s, inflige des dégâts égaux à [ATTACK_MULTIPLIER]% de l''attaque.', 'A cada [TIME]s, causa dano igual a [ATTACK_MULTIPLIER]% do ataque.', '[TIME]秒ごとに攻撃力の[ATTACK_MULTIPLIER]%のダメージを与える。', '[TIME]초마다 공격력의 [ATTACK_MULTIPLIER]% 대미지를 줍니다.'),
(61, 17, 'Name', 'Icicle Tower', '冰錐塔', '冰锥塔', 'Tour de glaçons', 'Torre Estalactite', 'アイシクルタワー', '고드름 타워'),
(62, 17, 'Description', 'A epic ice tower.', '一座史詩級冰系塔。', '一座史诗级冰系塔。', 'Une tour de glace épique.', 'Uma torre de gelo épica.', 'エピックの氷タワー。', '에픽 얼음 타워입니다.'),
(63, 17, 'TowerAttackDescription', 'Deals [ATTACK] damage every [TIME]s.', '每[TIME]秒造成[ATTACK]點傷害。', '每[TIME]秒造成[ATTACK]点伤害。', 'Inflige [ATTACK] dégâts toutes les [TIME]s.', 'Causa [ATTACK] de dano a cada [TIME]s.', '[TIME]秒ごとに[ATTACK]のダメージを与える。', '[TIME]초마다 [ATTACK]의 대미지를 줍니다.'),
(64, 17, 'TowerSkillName', 'Power Shot', '強力射擊', '强力射击', 'Tir puissant', 'Tiro Poderoso', 'パワーショット', '파워 샷'),
(65, 17, 'TowerSkillDescription', 'Every [TIME]s deals [ATTACK_MULTIPLIER]% attack damage.', '每[TIME]秒造成[ATTACK_MULTIPLIER]%攻擊力的傷害。', '每[TIME]秒造成[ATTACK_MULTIPLIER]%攻击力的伤害。', 'Toutes les [TIME]s, inflige des dégâts égaux à [ATTACK_MULTIPLIER]% de l''attaque.', 'A cada [TIME]s, causa dano igual a [ATTACK_MULTIPLIER]% do ataque.', '[TIME]秒ごとに攻撃力の[ATTACK_MULTIPLIER]%のダメージを与える。', '[TIME]초마다 공격력의 [ATTACK_MULTIPLIER]% 대미지를 줍니다.'),
(66, 21, 'Name', 'Titan Tower', '泰坦塔', '泰坦塔', 'Tour du titan', 'Torre Titã', 'タイタンタワー', '타이탄 타워'),
(67, 21, 'Description', 'A legendary tower.', '一座傳說級塔。', '一座传说级塔。', 'Une tour légendaire.', 'Uma torre lendária.', 'レジェンドのタワー。', '전설 타워입니다.'),
(68, 21, 'TowerAttackDescription', 'Deals [ATTACK] damage every [TIME]s.', '每[TIME]秒造成[ATTACK]點傷害。', '每[TIME]秒造成[ATTACK]点伤害。', 'Inflige [ATTACK] dégâts toutes les [TIME]s.', 'Causa [ATTACK] de dano a cada [TIME]s.', '[TIME]秒ごとに[ATTACK]のダメージを与える。', '[TIME]초마다 [ATTACK]의 대미지를 줍니다.'),
(69, 21, 'TowerSkillName', 'Power Shot', '強力射擊', '强力射击', 'Tir puissant', 'Tiro Poderoso', 'パワーショット', '파워 샷'),
(70, 21, 'TowerSkillDescription', 'Every [TIME]s deals [ATTACK_MULTIPLIER]% attack damage.', '每[TIME]秒造成[ATTACK_MULTIPLIER]%攻擊力的傷害。', '每[TIME]秒造成[ATTACK_MULTIPLIER]%攻击力的伤害。', 'Toutes les [TIME]s, inflige des dégâts égaux à [ATTACK_MULTIPLIER]% de l''attaque.', 'A cada [TIME]s, causa dano igual a [ATTACK_MULTIPLIER]% do ataque.', '[TIME]秒ごとに攻撃力の[ATTACK_MULTIPLIER]%のダメージを与える。', '[TIME]초마다 공격력의 [ATTACK_MULTIPLIER]% 대미지를 줍니다.'),
(71, 22, 'Name', 'Quarry Tower', '採石塔', '采石塔', 'Tour de carrière', 'Torre Pedreira', 'クオリータワー', '채석장 타워'),
(72, 22, 'Description', 'A epic tower.', '一座史詩級塔。', '一座史诗级塔。', 'Une tour épique.', 'Uma torre épica.', 'エピックのタワー。', '에픽 타워입니다.'),
(73, 22, 'TowerAttackDescription', 'Deals [ATTACK] damage every [TIME]s.', '每[TIME]秒造成[ATTACK]點傷害。', '每[TIME]秒造成[ATTACK]点伤害。', 'Inflige [ATTACK] dégâts toutes les [TIME]s.', 'Causa [ATTACK] de dano a cada [TIME]s.', '[TIME]秒ごとに[ATTACK]のダメージを与える。', '[TIME]초마다 [ATTACK]의 대미지를 줍니다.'),
(74, 22, 'TowerSkillName', 'Power Shot', '強力射擊', '强力射击', 'Tir puissant', 'Tiro Poderoso', 'パワーショット', '파워 샷'),
(75, 22, 'TowerSkillDescription', 'Every [TIME]s deals [ATTACK_MULTIPLIER]% attack damage.', '每[TIME]秒造成[ATTACK_MULTIPLIER]%攻擊力的傷害。', '每[TIME]秒造成[ATTACK_MULTIPLIER]%攻击力的伤害。', 'Toutes les [TIME]s, inflige des dégâts égaux à [ATTACK_MULTIPLIER]% de l''attaque.', 'A cada [TIME]s, causa dano igual a [ATTACK_MULTIPLIER]% do ataque.', '[TIME]秒ごとに攻撃力の[ATTACK_MULTIPLIER]%のダメージを与える。', '[TIME]초마다 공격력의 [ATTACK_MULTIPLIER]% 대미지를 줍니다.'),
(76, 23, 'Name', 'Storm Tower', '風暴塔', '风暴塔', 'Tour de tempête', 'Torre da Tempestade', 'ストームタワー', '폭풍 타워'),
(77, 23, 'Description', 'A legendary lightning tower.', '一座傳說級雷系塔。', '一座传说级雷系塔。', 'Une tour de foudre légendaire.', 'Uma torre de raio lendária.', 'レジェンドの雷タワー。', '전설 번개 타워입니다.'),
(78, 23, 'TowerAttackDescription', 'Deals [ATTACK] damage every [TIME]s.', '每[TIME]秒造成[ATTACK]點傷害。', '每[TIME]秒造成[ATTACK]点伤害。', 'Inflige [ATTACK] dégâts toutes les [TIME]s.', 'Causa [ATTACK] de dano a cada [TIME]s.', '[TIME]秒ごとに[ATTACK]のダメージを与える。', '[TIME]초마다 [ATTACK]의 대미지를 줍니다.'),
(79, 23, 'TowerSkillName', 'Static Shock', '靜電衝擊', '静电冲击', 'Choc statique', 'Choque Estático', 'スタティックショック', '정전기 충격'),
(80, 23, 'TowerSkillDescription', 'Every [TIME]s stuns an enemy for [DURATION]s.', '每[TIME]秒使一名敵人暈眩，持續[DURATION]秒。', '每[TIME]秒使一名敌人眩晕，持续[DURATION]秒。', 'Toutes les [TIME]s, étourdit un ennemi pendant [DURATION]s.', 'A cada [TIME]s, atordoa um inimigo por [DURATION]s.', '[TIME]秒ごとに敵1体を[DURATION]秒間スタンさせる。', '[TIME]초마다 적 하나를 [DURATION]초 동안 기절시킵니다.'),
(81, 24, 'Name', 'Thunder Tower', '雷霆塔', '雷霆塔', 'Tour du tonnerre', 'Torre do Trovão', 'サンダータワー', '천둥 타워'),
(82, 24, 'Description', 'A legendary lightning tower.', '一座傳說級雷系塔。', '一座传说级雷系塔。', 'Une tour de foudre légendaire.', 'Uma torre de raio lendária.', 'レジェンドの雷タワー。', '전설 번개 타워입니다.'),
(83, 24, 'TowerAttackDescription', 'Deals [ATTACK] damage every [TIME]s.', '每[TIME]秒造成[ATTACK]點傷害。', '每[TIME]秒造成[ATTACK]点伤害。', 'Inflige [ATTACK] dégâts toutes les [TIME]s.', 'Causa [ATTACK] de dano a cada [TIME]s.', '[TIME]秒ごとに[ATTACK]のダメージを与える。', '[TIME]초마다 [ATTACK]의 대미지를 줍니다.'),
(84, 24, 'TowerSkillName', 'Thunderclap', '雷鳴', '雷鸣', 'Coup de tonnerre', 'Trovoada', 'サンダークラップ', '벼락'),
(85, 24, 'TowerSkillDescription', 'Every [TIME]s stuns enemies around the target for [DURATION]s.', '每[TIME]秒使目標周圍的敵人暈眩，持續[DURATION]秒。', '每[TIME]秒使目标周围的敌人眩晕，持续[DURATION]秒。', 'Toutes les [TIME]s, étourdit les ennemis autour de la cible pendant [DURATION]s.', 'A cada [TIME]s, atordoa os inimigos ao redor do alvo por [DURATION]s.', '[TIME]秒ごとに対象の周囲の敵を[DURATION]秒間スタンさせる。', '[TIME]초마다 대상 주변의 적을 [DURATION]초 동안 기절시킵니다.'),
(86, 25, 'Name', 'Guardian Tower', '守護塔', '守护塔', 'Tour gardienne', 'Torre Guardiã', 'ガーディアンタワー', '수호자 타워'),
(87, 25, 'Description', 'A legendary tower.', '一座傳說級塔。', '一座传说级塔。', 'Une tour légendaire.', 'Uma torre lendária.', 'レジェンドのタワー。', '전설 타워입니다.'),
(88, 25, 'TowerAttackDescription', 'Deals [ATTACK] damage every [TIME]s.', '每[TIME]秒造成[ATTACK]點傷害。', '每[TIME]秒造成[ATTACK]点伤害。', 'Inflige [ATTACK] dégâts toutes les [TIME]s.', 'Causa [ATTACK] de dano a cada [TIME]s.', '[TIME]秒ごとに[ATTACK]のダメージを与える。', '[TIME]초마다 [ATTACK]의 대미지를 줍니다.'),
(89, 25, 'TowerSkillName', 'Power Shot', '強力射擊', '强力射击', 'Tir puissant', 'Tiro Poderoso', 'パワーショット', '파워 샷'),
(90, 25, 'TowerSkillDescription', 'Every [TIME]s deals [ATTACK_MULTIPLIER]% attack damage.', '每[TIME]秒造成[ATTACK_MULTIPLIER]%攻擊力的傷害。', '每[TIME]秒造成[ATTACK_MULTIPLIER]%攻击力的伤害。', 'Toutes les [TIME]s, inflige des dégâts égaux à [ATTACK_MULTIPLIER]% de l''attaque.', 'A cada [TIME]s, causa dano igual a [ATTACK_MULTIPLIER]% do ataque.', '[TIME]秒ごとに攻撃力の[ATTACK_MULTIPLIER]%のダメージを与える。', '[TIME]초마다 공격력의 [ATTACK_MULTIPLIER]% 대미지를 줍니다.'),
(91, 26, 'Name', 'Crusher Tower', '粉碎塔', '粉碎塔', 'Tour broyeuse', 'Torre Esmagadora', 'クラッシャータワー', '분쇄 타워'),
(92, 26, 'Description', 'A legendary tower.', '一座傳說級塔。', '一座传说级塔。', 'Une tour légendaire.', 'Uma torre lendária.', 'レジェンドのタワー。', '전설 타워입니다.'),
(93, 26, 'TowerAttackDescription', 'Deals [ATTACK] damage every [TIME]s.', '每[TIME]秒造成[ATTACK]點傷害。', '每[TIME]秒造成[ATTACK]点伤害。', 'Inflige [ATTACK] dégâts toutes les [TIME]s.', 'Causa [ATTACK] de dano a cada [TIME]s.', '[TIME]秒ごとに[ATTACK]のダメージを与える。', '[TIME]초마다 [ATTACK]의 대미지를 줍니다.'),
(94, 26, 'TowerSkillName', 'Armor Crush', '碎甲', '碎甲', 'Brise-armure', 'Quebra-Armadura', 'アーマークラッシュ', '방어구 분쇄'),
(95, 26, 'TowerSkillDescription', 'Every [TIME]s lowers an enemy''s defence by [AMOUNT]% for [DURATION]s.', '每[TIME]秒降低一名敵人[AMOUNT]%的防禦，持續[DURATION]秒。', '每[TIME]秒降低一名敌人[AMOUNT]%的防御，持续[DURATION]秒。', 'Toutes les [TIME]s, réduit la défense d''un ennemi de [AMOUNT]% pendant [DURATION]s.', 'A cada [TIME]s, reduz a defesa de um inimigo em [AMOUNT]% por [DURATION]s.', '[TIME]秒ごとに敵1体の防御力を[DURATION]秒間[AMOUNT]%下げる。', '[TIME]초마다 적 하나의 방어력을 [DURATION]초 동안 [AMOUNT]% 낮춥니다.'),
(96, 27, 'Name', 'Reaper Tower', '死神塔', '死神塔', 'Tour faucheuse', 'Torre Ceifadora', 'リーパータワー', '사신 타워'),
(97, 27, 'Description', 'A legendary tower.', '一座傳說級塔。', '一座传说级塔。', 'Une tour légendaire.', 'Uma torre lendária.', 'レジェンドのタワー。', '전설 타워입니다.'),
(98, 27, 'TowerAttackDescription', 'Deals [ATTACK] damage every [TIME]s.', '每[TIME]秒造成[ATTACK]點傷害。', '每[TIME]秒造成[ATTACK]点伤害。', 'Inflige [ATTACK] dégâts toutes les [TIME]s.', 'Causa [ATTACK] de dano a cada [TIME]s.', '[TIME]秒ごとに[ATTACK]のダメージを与える。', '[TIME]초마다 [ATTACK]의 대미지를 줍니다.'),
(99, 27, 'TowerSkillName', 'Reap', '收割', '收割', 'Moisson', 'Ceifa', '刈り取り', '수확'),
(100, 27, 'TowerSkillDescription', 'Every [TIME]s takes [SKILL_PERCENTAGE]% of an enemy''s health.', '每[TIME]秒奪取一名敵人[SKILL_PERCENTAGE]%的生命值。', '每[TIME]秒夺取一名敌人[SKILL_PERCENTAGE]%的生命值。', 'Toutes les [TIME]s, retire [SKILL_PERCENTAGE]% des points de vie d''un ennemi.', 'A cada [TIME]s, retira [SKILL_PERCENTAGE]% da vida de um inimigo.', '[TIME]秒ごとに敵の体力の[SKILL_PERCENTAGE]%を奪う。', '[TIME]초마다 적 체력의 [SKILL_PERCENTAGE]%를 빼앗습니다.'),
(101, 28, 'Name', 'Gem Golem', '寶石魔像', '宝石魔像', 'Golem de gemmes', 'Golem de Gemas', 'ジェムゴーレム', '젬 골렘'),
(102, 28, 'Description', 'A epic tower.', '一座史詩級塔。', '一座史诗级塔。', 'Une tour épique.', 'Uma torre épica.', 'エピックのタワー。', '에픽 타워입니다.'),
(103, 28, 'TowerAttackDescription', 'Deals [ATTACK] damage every [TIME]s.', '每[TIME]秒造成[ATTACK]點傷害。', '每[TIME]秒造成[ATTACK]点伤害。', 'Inflige [ATTACK] dégâts toutes les [TIME]s.', 'Causa [ATTACK] de dano a cada [TIME]s.', '[TIME]秒ごとに[ATTACK]のダメージを与える。', '[TIME]초마다 [ATTACK]의 대미지를 줍니다.'),
(104, 28, 'TowerSkillName', 'Shockwave', '震波', '震波', 'Onde de choc', 'Onda de Choque', '衝撃波', '충격파'),
(105, 28, 'TowerSkillDescription', 'Every [TIME]s deals [ATTACK_MULTIPLIER]% attack damage around the target.', '每[TIME]秒對目標周圍造成[ATTACK_MULTIPLIER]%攻擊力的傷害。', '每[TIME]秒对目标周围造成[ATTACK_MULTIPLIER]%攻击力的伤害。', 'Toutes les [TIME]s, inflige des dégâts égaux à [ATTACK_MULTIPLIER]% de l''attaque autour de la cible.', 'A cada [TIME]s, causa dano igual a [ATTACK_MULTIPLIER]% do ataque ao redor do alvo.', '[TIME]秒ごとに対象の周囲に攻撃力の[ATTACK_MULTIPLIER]%のダメージを与える。', '[TIME]초마다 대상 주변에 공격력의 [ATTACK_MULTIPLIER]% 대미지를 줍니다.'),
(106, 30, 'Name', 'Jade Dragon', '翡翠龍', '翡翠龙', 'Dragon de jade', 'Dragão de Jade', 'ジェイドドラゴン', '비취룡'),
(107, 30, 'Description', 'A legendary fire tower.', '一座傳說級火系塔。', '一座传说级火系塔。', 'Une tour de feu légendaire.', 'Uma torre de fogo lendária.', 'レジェンドの炎タワー。', '전설 화염 타워입니다.'),
(108, 30, 'TowerAttackDescription', 'Deals [ATTACK] damage every [TIME]s.', '每[TIME]秒造成[ATTACK]點傷害。', '每[TIME]秒造成[ATTACK]点伤害。', 'Inflige [ATTACK] dégâts toutes les [TIME]s.', 'Causa [ATTACK] de dano a cada [TIME]s.', '[TIME]秒ごとに[ATTACK]のダメージを与える。', '[TIME]초마다 [ATTACK]의 대미지를 줍니다.'),
(109, 30, 'TowerSkillName', 'Green Flame', '綠焰', '绿焰', 'Flamme verte', 'Chama Verde', '緑の炎', '녹색 불꽃'),
(110, 30, 'TowerSkillDescription', 'Every [TIME]s burns an enemy for [AMOUNT]% attack per second for [DURATION]s.', '每[TIME]秒灼燒一名敵人，每秒造成[AMOUNT]%攻擊力的傷害，持續[DURATION]秒。', '每[TIME]秒灼烧一名敌人，每秒造成[AMOUNT]%攻击力的伤害，持续[DURATION]秒。', 'Toutes les [TIME]s, brûle un ennemi et inflige [AMOUNT]% de l''attaque par seconde pendant [DURATION]s.', 'A cada [TIME]s, queima um inimigo, causando [AMOUNT]% do ataque por segundo durante [DURATION]s.', '[TIME]秒ごとに敵1体を燃やし、[DURATION]秒間、毎秒攻撃力の[AMOUNT]%のダメージを与える。', '[TIME]초마다 적 하나를 불태워 [DURATION]초 동안 매초 공격력의 [AMOUNT]% 대미지를 줍니다.'),
(111, 33, 'Name', 'Ruby Knome King', '紅寶石諾姆王', '红宝石诺姆王', 'Roi Knome de rubis', 'Rei Knome de Rubi', 'ルビーノームキング', '루비 노움 왕'),
(112, 33, 'Description', 'A ultra fire tower.', '一座究極級火系塔。', '一座究极级火系塔。', 'Une tour de feu ultra.', 'Uma torre de fogo ultra.', 'ウルトラの炎タワー。', '울트라 화염 타워입니다.'),
(113, 33, 'TowerAttackDescription', 'Deals [ATTACK] damage every [TIME]s.', '每[TIME]秒造成[ATTACK]點傷害。', '每[TIME]秒造成[ATTACK]点伤害。', 'Inflige [ATTACK] dégâts toutes les [TIME]s.', 'Causa [ATTACK] de dano a cada [TIME]s.', '[TIME]秒ごとに[ATTACK]のダメージを与える。', '[TIME]초마다 [ATTACK]의 대미지를 줍니다.'),
(114, 33, 'TowerSkillName', 'Ruby Fire', '紅寶石烈焰', '红宝石烈焰', 'Feu de rubis', 'Fogo de Rubi', 'ルビーファイア', '루비 불꽃'),
(115, 33, 'TowerSkillDescription', 'Every [TIME]s burns enemies around the target for [AMOUNT]% attack per second for [DURATION]s.', '每[TIME]秒灼燒目標周圍的敵人，每秒造成[AMOUNT]%攻擊力的傷害，持續[DURATION]秒。', '每[TIME]秒灼烧目标周围的敌人，每秒造成[AMOUNT]%攻击力的伤害，持续[DURATION]秒。', 'Toutes les [TIME]s, brûle les ennemis autour de la cible et inflige [AMOUNT]% de l''attaque par seconde pendant [DURATION]s.', 'A cada [TIME]s, queima os inimigos ao redor do alvo, causando [AMOUNT]% do ataque por segundo durante [DURATION]s.', '[TIME]秒ごとに対象の周囲の敵を燃やし、[DURATION]秒間、毎秒攻撃力の[AMOUNT]%のダメージを与える。', '[TIME]초마다 대상 주변의 적을 불태워 [DURATION]초 동안 매초 공격력의 [AMOUNT]% 대미지를 줍니다.'),
(116, 34, 'Name', 'Sapphire Knome Queen', '藍寶石諾姆女王', '蓝宝石诺姆女王', 'Reine Knome de saphir', 'Rainha Knome de Safira', 'サファイアノームクイーン', '사파이어 노움 여왕'),
(117, 34, 'Description', 'A ultra ice tower.', '一座究極級冰系塔。', '一座究极级冰系塔。', 'Une tour de glace ultra.', 'Uma torre de gelo ultra.', 'ウルトラの氷タワー。', '울트라 얼음 타워입니다.'),
(118, 34, 'TowerAttackDescription', 'Deals [ATTACK] damage every [TIME]s.', '每[TIME]秒造成[ATTACK]點傷害。', '每[TIME]秒造成[ATTACK]点伤害。', 'Inflige [ATTACK] dégâts toutes les [TIME]s.', 'Causa [ATTACK] de dano a cada [TIME]s.', '[TIME]秒ごとに[ATTACK]のダメージを与える。', '[TIME]초마다 [ATTACK]의 대미지를 줍니다.'),
(119, 34, 'TowerSkillName', 'Blizzard', '暴風雪', '暴风雪', 'Blizzard', 'Nevasca', 'ブリザード', '눈보라'),
(120, 34, 'TowerSkillDescription', 'Every [TIME]s freezes enemies around the target for [DURATION]s.', '每[TIME]秒冰凍目標周圍的敵人，持續[DURATION]秒。', '每[TIME]秒冰冻目标周围的敌人，持续[DURATION]秒。', 'Toutes les [TIME]s, gèle les ennemis autour de la cible pendant [DURATION]s.', 'A cada [TIME]s, congela os inimigos ao redor do alvo por [DURATION]s.', '[TIME]秒ごとに対象の周囲の敵を[DURATION]秒間凍らせる。', '[TIME]초마다 대상 주변의 적을 [DURATION]초 동안 얼립니다.');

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
(1, 'BestValueText', 'Best Value', '超值', '超值', 'Meilleure offre', 'Melhor oferta', 'お得', '최고 가성비'),
(2, 'BundlePurchaseSuccessText', 'Purchase successful!', '購買成功！', '购买成功！', 'Achat réussi !', 'Compra realizada!', '購入しました！', '구매 완료!'),
(3, 'CantRestoreObstacle', 'No obstacle needs restoring.', '沒有需要修復的障礙物。', '没有需要修复的障碍物。', 'Aucun obstacle à restaurer.', 'Nenhum obstáculo precisa ser restaurado.', '修復が必要な障害物はありません。', '복구할 장애물이 없습니다.'),
(4, 'ClaimRewardText', 'Claim', '領取', '领取', 'Récupérer', 'Resgatar', '受け取る', '받기'),
(5, 'CoinBonusText', 'Coins x{0}', '金幣 x{0}', '金币 x{0}', 'Pièces x{0}', 'Moedas x{0}', 'コイン x{0}', '코인 x{0}'),
(6, 'CoinsText', 'Coins', '金幣', '金币', 'Pièces', 'Moedas', 'コイン', '코인'),
(7, 'ConnectedText', 'Connected', '已連線', '已连接', 'Connecté', 'Conectado', '接続済み', '연결됨'),
(8, 'DamageBonusText', 'Damage +{0}%', '傷害 +{0}%', '伤害 +{0}%', 'Dégâts +{0}%', 'Dano +{0}%', 'ダメージ +{0}%', '대미지 +{0}%'),
(9, 'EarnTowerOverlayText1', 'New {0} tower!', '獲得新的{0}塔！', '获得新的{0}塔！', 'Nouvelle tour {0} !', 'Nova torre {0}!', '新しい{0}タワー！', '새로운 {0} 타워!'),
(10, 'EarnTowerOverlayText2', '{0} tower piece', '{0}塔碎片', '{0}塔碎片', 'Fragment de tour {0}', 'Fragmento de torre {0}', '{0}タワーのかけら', '{0} 타워 조각'),
(11, 'EarnTowerOverlayText3', '{0} tower maxed', '{0}塔已滿級', '{0}塔已满级', 'Tour {0} au max', 'Torre {0} no máximo', '{0}タワーが最大レベル', '{0} 타워 최대 레벨'),
(12, 'EarnTowerOverlayText4', 'Attack +{0}%', '攻擊 +{0}%', '攻击 +{0}%', 'Attaque +{0}%', 'Ataque +{0}%', '攻撃力 +{0}%', '공격력 +{0}%'),
(13, 'EarnTowerOverlayText5', 'Max level! Attack +{0}%', '已達最高等級！攻擊 +{0}%', '已达最高等级！攻击 +{0}%', 'Niveau max ! Attaque +{0}%', 'Nível máximo! Ataque +{0}%', '最大レベル！攻撃力 +{0}%', '최대 레벨! 공격력 +{0}%'),
(14, 'EarnTowerOverlayText6', 'Skill +{0}%', '技能 +{0}%', '技能 +{0}%', 'Compétence +{0}%', 'Habilidade +{0}%', 'スキル +{0}%', '스킬 +{0}%'),
(15, 'EarnTowerOverlayText7', 'Max level! Skill +{0}%', '已達最高等級！技能 +{0}%', '已达最高等级！技能 +{0}%', 'Niveau max ! Compétence +{0}%', 'Nível máximo! Habilidade +{0}%', '最大レベル！スキル +{0}%', '최대 레벨! 스킬 +{0}%'),
(16, 'EarnTowerOverlayText8', 'Speed +{0}%', '速度 +{0}%', '速度 +{0}%', 'Vitesse +{0}%', 'Velocidade +{0}%', 'スピード +{0}%', '속도 +{0}%'),
(17, 'EarnTowerOverlayText9', 'Max level! Speed +{0}%', '已達最高等級！速度 +{0}%', '已达最高等级！速度 +{0}%', 'Niveau max ! Vitesse +{0}%', 'Nível máximo! Velocidade +{0}%', '最大レベル！スピード +{0}%', '최대 레벨! 속도 +{0}%'),
(18, 'EditModeText2', 'Tap a slot to place a tower.', '點擊空位以放置塔。', '点击空位放置塔。', 'Touchez un emplacement pour placer une tour.', 'Toque em um espaço para colocar uma torre.', 'スロットをタップしてタワーを配置しよう。', '슬롯을 탭하여 타워를 배치하세요.'),
(19, 'EditModeText3', 'Tap a tower to upgrade it.', '點擊塔以進行升級。', '点击塔进行升级。', 'Touchez une tour pour l''améliorer.', 'Toque em uma torre para melhorá-la.', 'タワーをタップして強化しよう。', '타워를 탭하여 업그레이드하세요.'),
(20, 'FbInviteFriendsTitle', 'Come defend with me!', '快來和我一起防守！', '快来和我一起防守！', 'Viens défendre avec moi !', 'Venha defender comigo!', '一緒に守ろう！', '함께 방어해요!'),
(21, 'GachaMaxText', 'MAX', 'MAX', 'MAX', 'MAX', 'MÁX', 'MAX', 'MAX'),
(22, 'GameCenterLoginFailText', 'Could not sign in to the leaderboard.', '無法登入排行榜。', '无法登录排行榜。', 'Connexion au classement impossible.', 'Não foi possível entrar no ranking.', 'ランキングにサインインできませんでした。', '리더보드에 로그인할 수 없습니다.'),
(23, 'GemsText', 'Gems', '寶石', '宝石', 'Gemmes', 'Gemas', 'ジェム', '젬'),
(24, 'GetFreeFBGemText', 'Log in with Facebook[SPACE]for 60 free gems!', '使用 Facebook 登入[SPACE]免費獲得60顆寶石！', '使用 Facebook 登录[SPACE]免费获得60颗宝石！', 'Connectez-vous avec Facebook[SPACE]pour 60 gemmes gratuites !', 'Entre com o Facebook[SPACE]e ganhe 60 gemas grátis!', 'Facebookでログインすると[SPACE]ジェム60個を無料でゲット！', 'Facebook으로 로그인하면[SPACE]무료 젬 60개!'),
(25, 'InviteFriendsText', 'Invite', '邀請', '邀请', 'Inviter', 'Convidar', '招待', '초대'),
(26, 'InviteRewardMessageText', 'Invite [AMOUNT] friends to get [GIFT]', '邀請[AMOUNT]位好友即可獲得[GIFT]', '邀请[AMOUNT]位好友即可获得[GIFT]', 'Invitez [AMOUNT] amis pour obtenir [GIFT]', 'Convide [AMOUNT] amigos para ganhar [GIFT]', '友達を[AMOUNT]人招待して[GIFT]をゲット', '친구 [AMOUNT]명을 초대하고 [GIFT] 받기'),
(27, 'LevelMaxText', 'MAX', 'MAX', 'MAX', 'MAX', 'MÁX', 'MAX', 'MAX'),
(28, 'LevelText', 'Lv.', 'Lv.', 'Lv.', 'Niv.', 'Nv.', 'Lv.', 'Lv.'),
(29, 'LoadingText', 'Loading', '載入中', '加载中', 'Chargement', 'Carregando', '読み込み中', '로딩 중'),
(30, 'LoseWavePanelText3', 'Retry with +{0}% damage', '以傷害 +{0}% 再試一次', '以伤害 +{0}% 再试一次', 'Réessayer avec +{0}% de dégâts', 'Tentar de novo com +{0}% de dano', 'ダメージ+{0}%で再挑戦', '대미지 +{0}%로 재도전'),
(31, 'MusicText', 'Music', '音樂', '音乐', 'Musique', 'Música', 'BGM', '음악'),
(32, 'NotConnectedText', 'Not connected', '未連線', '未连接', 'Non connecté', 'Não conectado', '未接続', '연결 안 됨'),
(33, 'NotEnoughText', 'Not enough {0}', '{0}不足', '{0}不足', 'Pas assez de {0}', '{0} insuficientes', '{0}が足りません', '{0} 부족'),
(34, 'OffText', 'Off', '關', '关', 'Désactivé', 'Desligado', 'オフ', '꺼짐'),
(35, 'OnText', 'On', '開', '开', 'Activé', 'Ligado', 'オン', '켜짐'),
(36, 'PlayerSkillRefundCurrencyText', 'Skills were reset. You got back {0} coins and {1} gems.', '技能已重置，返還{0}金幣和{1}寶石。', '技能已重置，返还{0}金币和{1}宝石。', 'Compétences réinitialisées. Vous récupérez {0} pièces et {1} gemmes.', 'Habilidades redefinidas. Você recebeu de volta {0} moedas e {1} gemas.', 'スキルをリセットしました。コイン{0}枚とジェム{1}個が戻りました。', '스킬이 초기화되었습니다. 코인 {0}개와 젬 {1}개를 돌려받았습니다.'),
(37, 'PopularText', 'Popular', '熱門', '热门', 'Populaire', 'Popular', '人気', '인기'),
(38, 'PurchaseFailText', 'Purchase failed.', '購買失敗。', '购买失败。', 'Échec de l''achat.', 'Falha na compra.', '購入に失敗しました。', '구매에 실패했습니다.'),
(39, 'RarityText', '<color=#{0}>{1}</color>', '<color=#{0}>{1}</color>', '<color=#{0}>{1}</color>', '<color=#{0}>{1}</color>', '<color=#{0}>{1}</color>', '<color=#{0}>{1}</color>', '<color=#{0}>{1}</color>'),
(40, 'RemoveText', 'Remove', '移除', '移除', 'Retirer', 'Remover', '撤去', '제거'),
(41, 'RestoreFailText', 'Nothing to restore.', '沒有可恢復的購買項目。', '没有可恢复的购买项目。', 'Rien à restaurer.', 'Nada para restaurar.', '復元するものがありません。', '복원할 항목이 없습니다.'),
(42, 'RestoreSuccessText', 'Purchases restored.', '已恢復購買項目。', '已恢复购买项目。', 'Achats restaurés.', 'Compras restauradas.', '購入を復元しました。', '구매 내역이 복원되었습니다.'),
(43, 'ResultTipText', 'Collect stones to summon {0}!', '收集活動石來召喚{0}！', '收集活动石来召唤{0}！', 'Collectez des pierres pour invoquer {0} !', 'Colete pedras para invocar {0}!', 'ストーンを集めて{0}を召喚しよう！', '스톤을 모아 {0}을(를) 소환하세요!'),
(44, 'ReturnText', '{0} will be back in the next event.', '{0}將在下次活動回歸。', '{0}将在下次活动回归。', '{0} reviendra lors du prochain événement.', '{0} voltará no próximo evento.', '{0}は次のイベントで再登場します。', '{0}은(는) 다음 이벤트에 다시 돌아옵니다.'),
(45, 'SelectMapPanelText2', '???', '???', '???', '???', '???', '???', '???'),
(46, 'SkillTitleText', 'Skill: {0}', '技能：{0}', '技能：{0}', 'Compétence : {0}', 'Habilidade: {0}', 'スキル：{0}', '스킬: {0}'),
(47, 'SoundText', 'Sound', '音效', '音效', 'Son', 'Som', '効果音', '효과음'),
(48, 'SpTimeRemainText', 'Ends in {0}', '{0}後結束', '{0}后结束', 'Fin dans {0}', 'Termina em {0}', '終了まで{0}', '종료까지 {0}'),
(49, 'StoreProductBundlePanelText1', 'Ends in {0}', '{0}後結束', '{0}后结束', 'Fin dans {0}', 'Termina em {0}', '終了まで{0}', '종료까지 {0}'),
(50, 'StoreProductBundlePanelText2', '{0}% OFF', '立省{0}%', '立省{0}%', '-{0}%', '{0}% DE DESCONTO', '{0}%オフ', '{0}% 할인'),
(51, 'TowerDetailPanelText1', 'Attack +{0}%', '攻擊 +{0}%', '攻击 +{0}%', 'Attaque +{0}%', 'Ataque +{0}%', '攻撃力 +{0}%', '공격력 +{0}%'),
(52, 'TowerDetailPanelText2', 'Skill +{0}%', '技能 +{0}%', '技能 +{0}%', 'Compétence +{0}%', 'Habilidade +{0}%', 'スキル +{0}%', '스킬 +{0}%'),
(53, 'TowerDetailPanelText3', 'Speed +{0}%', '速度 +{0}%', '速度 +{0}%', 'Vitesse +{0}%', 'Velocidade +{0}%', 'スピード +{0}%', '속도 +{0}%'),
(54, 'TransitionOverlayText1', 'Wave {0} cleared!', '第{0}波完成！', '第{0}波完成！', 'Vague {0} terminée !', 'Onda {0} concluída!', 'ウェーブ{0}クリア！', '웨이브 {0} 클리어!'),
(55, 'TransitionOverlayText3', 'A salesman arrives!', '商人來了！', '商人来了！', 'Un marchand arrive !', 'Um mercador chegou!', '商人がやってきた！', '상인이 도착했습니다!'),
(56, 'TransitionOverlayText4', 'A visitor arrives!', '訪客來了！', '访客来了！', 'Un visiteur arrive !', 'Um visitante chegou!', '訪問者がやってきた！', '방문자가 도착했습니다!'),
(57, 'TransitionOverlayText5', '{0} attacks!', '{0}來襲！', '{0}来袭！', '{0} attaque !', '{0} ataca!', '{0}の襲撃！', '{0}의 습격!'),
(58, 'USDText', 'US${0}', 'US${0}', 'US${0}', 'US${0}', 'US${0}', 'US${0}', 'US${0}'),
(59, 'UltraStoneValueText', 'x{0}', 'x{0}', 'x{0}', 'x{0}', 'x{0}', 'x{0}', 'x{0}'),
(60, 'UnlockAtWaveText', 'Unlocks at wave {0}', '第{0}波解鎖', '第{0}波解锁', 'Débloqué à la vague {0}', 'Desbloqueia na onda {0}', 'ウェーブ{0}で解放', '웨이브 {0}에서 해금'),
(61, 'UnlockedText', 'Unlocked {0}/{1}', '已解鎖 {0}/{1}', '已解锁 {0}/{1}', 'Débloqués {0}/{1}', 'Desbloqueados {0}/{1}', '解放済み {0}/{1}', '해금 {0}/{1}'),
(62, 'WaveText', 'Wave {0}', '第{0}波', '第{0}波', 'Vague {0}', 'Onda {0}', 'ウェーブ{0}', '웨이브 {0}'),
(63, 'WhatsNewPanelLogText', 'Bug fixes and improvements.', '修正錯誤並改善體驗。', '修复错误并优化体验。', 'Corrections de bugs et améliorations.', 'Correções de bugs e melhorias.', '不具合の修正と改善を行いました。', '버그 수정 및 개선.'),
(64, 'WhatsNewPanelVersionText', 'What''s new in {0}', '{0}版本新內容', '{0}版本新内容', 'Nouveautés de la version {0}', 'Novidades da versão {0}', '{0}の新機能', '{0} 업데이트 내용'),
(65, 'CommonText', 'Common', '普通', '普通', 'Commune', 'Comum', 'コモン', '일반'),
(66, 'RareText', 'Rare', '稀有', '稀有', 'Rare', 'Rara', 'レア', '희귀'),
(67, 'EpicText', 'Epic', '史詩', '史诗', 'Épique', 'Épica', 'エピック', '에픽'),
(68, 'LegendaryText', 'Legendary', '傳說', '传说', 'Légendaire', 'Lendária', 'レジェンド', '전설'),
(69, 'UltraText', 'Ultra', '究極', '究极', 'Ultra', 'Ultra', 'ウルトラ', '울트라'),
(70, 'SmallEnemyText', 'Minion', '小兵', '小兵', 'Sbire', 'Lacaio', 'ザコ', '졸개'),
(71, 'HeroEnemyText', 'Boss', '頭目', '首领', 'Boss', 'Chefe', 'ボス', '보스'),
(72, 'SpecialEnemyText', 'Special', '特殊', '特殊', 'Spécial', 'Especial', '特殊', '특수'),
(73, 'UltraEnemyText', 'Event', '活動', '活动', 'Événement', 'Evento', 'イベント', '이벤트'),
(74, 'NormalMapText', 'Normal', '普通', '普通', 'Normal', 'Normal', 'ノーマル', '노멀'),
(75, 'HardMapText', 'Hard', '困難', '困难', 'Difficile', 'Difícil', 'ハード', '하드'),
(76, 'OrbsText', 'Orbs', '寶珠', '宝珠', 'Orbes', 'Orbes', 'オーブ', '오브'),
(77, 'PowerStonesText', 'Power Stones', '能量石', '能量石', 'Pierres de puissance', 'Pedras de Poder', 'パワーストーン', '파워 스톤'),
(78, 'StonesText', 'Event Stones', '活動石', '活动石', 'Pierres d''événement', 'Pedras de Evento', 'イベントストーン', '이벤트 스톤');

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
