-- The game's static data (attached as SHD): texts, heroes, levels, missions, quests, skills, goods.
CREATE TABLE TBSH_TXT (TXT_SQ INTEGER PRIMARY KEY, TXT_STR TEXT);
INSERT INTO TBSH_TXT VALUES (1001, 'Red Knight'), (1002, 'Blue Knight'), (1003, 'Green Knight'), (1004, 'Light Knight'),
  (1005, 'Dark Knight'), (1006, 'Red Lord'), (1007, 'Slime'), (1008, 'Goblin'),
  (1009, 'Ogre'), (1010, 'Dragon'), (1101, 'Slash'), (1102, 'Command'),
  (2001, 'Forest'), (2002, 'Lake'), (2003, 'Castle'), (2004, 'Tower'), (2101, 'Gold x{0}'), (2201, '11 crystals'), (2202, '60 crystals'), (3001, 'Mini'), (3002, 'Kai'), (3003, 'Aria'),
  (90000, 'Join'), (90093, 'Ends in'), (90095, '{0} h'), (91048, 'Log in by e-mail'), (92214, 'Quit the game?'), (90001, 'Choose your character'), (92003, 'Is this your nickname?'), (92005, 'Enter a nickname.'), (92059, 'Use letters and digits only.'),
  (92062, 'The server did not answer. Try again?'),
  (92226, 'Restore this member to this device?'), (92227, 'The member leaves the other device.'), (92272, 'points'), (92273, 'Rank {0}'), (100403, 'Ranking');
INSERT INTO TBSH_TXT VALUES
  (50, 'Party'), (51, 'Heroes'), (52, 'Shop'), (53, 'Draw'), (55, 'More'), (100, 'Party'), (101, 'Level up'), (102, 'Evolve'),
  (105, 'Buy crystals'), (106, 'Refill mana'), (107, 'Extend inventory'), (112, 'Mailbox'), (114, 'Hero book'), (116, 'Options'),
  (117, 'Q&A'), (122, 'Coupon'), (123, 'Sell'), (124, 'Inventory'), (20000, 'Area'), (90009, 'Help count'),
  (90010, 'Not a friend'), (90011, 'Max Lv'), (90013, 'Cost'), (90014, 'Skill'), (90015, 'Leader skill'), (90019, 'Fire'),
  (90020, 'Water'), (90021, 'Tree'), (90022, 'Light'), (90023, 'Dark'), (90024, 'All stats'), (90026, 'Turns'), (90030, 'won'),
  (90031, 'gold'), (90037, 'Friend request'), (90038, 'Heroes'), (90040, 'Gold needed'), (90045, 'Chosen'),
  (90046, 'Sale price'), (90048, 'crystals'), (90049, 'honor points'), (90053, 'Received'), (90059, ''), (90061, 'None'),
  (90062, 'In party'), (90069, ''), (90070, ''), (90071, ''), (90072, ''), (90075, 'Help'), (90077, 'Friend''s help'),
  (90078, 'Attack'), (90079, 'Health'), (90080, 'Healing'), (90081, 'Skill healing'), (90082, 'Special'), (90090, 'mana'),
  (90094, '{0} d'), (90096, '{0} min'), (90097, 'Referral'), (90107, 'x{0}'), (90118, 'Turn'), (90120, 'cleared'), (91001, 'OK'),
  (91002, 'Cancel'), (91003, 'Yes'), (91004, 'No'), (91005, 'Close'), (91011, 'Level'), (91012, 'Attack'), (91013, 'Health'),
  (91014, 'Healing'), (91015, 'Attribute'), (91018, 'Heroes'), (91022, 'Give up'), (91024, 'Not found'), (91031, 'Write'),
  (91034, 'Accept'), (91035, 'Refuse'), (91036, 'Read'), (91041, 'Delete'), (91062, 'Honor draw'), (91065, 'Rare heroes'),
  (91066, 'Crystal draw'), (91067, 'Take all'), (91068, 'Gifts'), (92007, 'Give up this battle?'),
  (92008, 'What you won in it is lost.'), (92010, 'Max mana +{0}'), (92011, 'Friend slots +{0}'),
  (92012, 'It costs {0} crystals.'), (92013, 'Continue the battle?'), (92014, 'Not enough {0}.'), (92015, 'Buy {0}?'),
  (92016, 'This helper is not your friend yet.'), (92017, 'Send a {0}?'), (92018, 'Thanks for the help!'),
  (92019, 'You got {0} honor points.'), (92020, 'Choose a hero for the party.'), (92021, 'Choose a hero.'),
  (92022, 'Choose up to 5 heroes to feed it.'), (92026, 'Choose a hero to evolve.'),
  (92029, 'Sell the chosen heroes for {0} gold?'), (92030, 'The hero inventory is full.'),
  (92031, 'Sell heroes or extend the inventory.'), (92032, 'Refill your mana?'), (92033, 'The inventory grows by {0} slots.'),
  (92034, 'Slots now:'), (92035, 'Draw a hero with honor points?'), (92036, 'Draw a hero with crystals?'),
  (92037, 'Draws you can make: x'), (92075, 'Your referral gift is in your mailbox.'), (92079, 'Enter your coupon code.'),
  (92090, 'Crystals {0} have been added.'), (92091, 'The payment was cancelled.'), (92092, 'The payment failed.'),
  (92097, 'Write a review of the game and get a reward.'), (92098, 'The reward is given once.'),
  (92099, 'Thank you for your review! You got:{0}{1}'), (92119, 'Your mana is already full.'),
  (92120, 'Not enough mana to enter.'), (92122, 'Only a hero at its highest level can evolve.'),
  (92123, 'The heroes needed to evolve are missing.'), (92124, 'Not enough gold.'),
  (92126, 'Choose a hero and the heroes to feed it.'), (92127, 'This hero is already at its highest level.'),
  (92139, 'Enter the nickname of the player who invited you.'), (92140, 'You both get a gift.'), (92144, 'Honor points'),
  (92149, 'Crystals'), (92153, 'Growth:'), (92206, 'Delete this mail?'), (92207, 'No mail.'),
  (92213, 'Choose the heroes to sell.'), (92215, 'The inventory can not grow any further.'), (92216, 'Missing'),
  (92217, 'The heroes were sold.'), (92224, 'Great success!'), (92225, 'Super success!'),
  (92229, 'The nickname may hold letters and digits only.'), (92230, 'Enter the nickname of the member to restore.'),
  (92232, 'Give up the battle and quit the game?'), (92240, 'Line up three or more bubbles of one colour to attack.'),
  (92241, 'Heal bubbles restore your party''s health.'), (92242, 'Fire beats Tree, Tree beats Water, Water beats Fire.'),
  (92243, 'Light and Dark deal extra damage to each other.'), (92244, 'A longer drag can line up more bubbles at once.'),
  (92245, 'Several lines in one move make a combo.'), (92246, 'Bigger combos deal more damage.'),
  (92247, 'Watch the turn count above each enemy.'), (92248, 'An enemy attacks when its turn count reaches 0.'),
  (92249, 'A skill can be used once its gauge is full.'),
  (92250, 'The leader skill of your party''s leader works in every battle.'),
  (92251, 'A helper''s leader skill works beside your own.'), (92252, 'Helpers who are your friends bring honor points.'),
  (92253, 'Feed heroes to level up another hero.'), (92254, 'A hero at its highest level can evolve.'),
  (92255, 'Evolved heroes grow stronger.'), (92256, 'Lock a hero to keep it from being sold.'),
  (92257, 'Sell heroes you do not need for gold.'), (92258, 'Mana comes back over time.'),
  (92259, 'Each quest costs mana to enter.'), (92260, 'Special missions give more rewards.'),
  (92261, 'Clear every stage to win the quest.'), (92262, 'Crystals can continue a lost battle.'),
  (92263, 'Extend your inventory to hold more heroes.'), (92264, 'A friend''s helper brings honor points.'),
  (92265, 'Draw new heroes with honor points or crystals.'), (92266, 'Gifts wait for you in the mailbox.'),
  (92267, 'Beat other players in PvP to climb the ranking.'), (92268, 'Log in every day for attendance rewards.'),
  (92269, 'Send friend requests to the helpers you like.'), (92275, 'Attendance'), (92276, 'Tap to add'),
  (92283, 'You are a VIP member now!'), (92284, 'Thank you for your purchase.'), (92286, 'Your VIP gifts are in your mailbox.'),
  (92289, 'The payment is still being processed.'), (92290, 'coins'), (92291, '¥'), (92293, 'Change account'),
  (92294, 'The payment could not be checked. Try again?'), (92296, 'You signed out of the store account. Start the game again.'),
  (100404, 'Friends'), (100408, 'PvP'), (100411, 'Opponents'), (100418, 'Leave the match? It counts as a loss.'),
  (100419, 'Leave'), (100420, 'Points'), (100421, 'Rankings'), (100437, 'Customer service'),
  (100438, 'Write a review of the game and get a reward.'), (100441, 'Give up the battle and quit the game?');
CREATE TABLE TBSH_HERO (HRO_SQ INTEGER PRIMARY KEY, HRO_ID TEXT, HRO_NM_SQ INTEGER, HRO_OD INTEGER, ATTR_CD_NO TEXT,
  CLS_LV_NO INTEGER, TRIBE_TYPE_NO TEXT, CLS_TYPE_NO TEXT, HRO_CMT_SQ INTEGER, BSC_SKL_SQ INTEGER, LDR_SKL_SQ INTEGER,
  LV_UP_TYPE_NO TEXT, LV_UP_MAX INTEGER, LV_UP_MIX_EXP INTEGER, LV_UP_MIX_MONEY INTEGER, SACRI_HRO_1_SQ INTEGER,
  SACRI_HRO_2_SQ INTEGER, SACRI_HRO_3_SQ INTEGER, SACRI_HRO_4_SQ INTEGER, SACRI_HRO_5_SQ INTEGER, CHNG_HRO_SQ INTEGER,
  EVOLVE_GOLD INTEGER, SOK_INS_GOLD INTEGER, HRO_SEX TEXT, ATK_TURN INTEGER, ENMY_POS TEXT, ATLAS_NM TEXT,
  BSC_HP INTEGER, BSC_ATK INTEGER, BSC_HEAL INTEGER, MAX_HP INTEGER, MAX_ATK INTEGER, MAX_HEAL INTEGER, THUMB_ATLAS TEXT,
  HRO_COST INTEGER, SELL_GOLD INTEGER);
INSERT INTO TBSH_HERO VALUES
  (1, 'hero_f1', 1001, 1, 'F', 1, 'H', 'A', 0, 1, 2, 'A', 5, 100, 10, 4, 0, 0, 0, 0, 6, 500, 0, 'M', 2, 'T3', 'HeroAtlas1', 300, 60, 20, 600, 120, 40, 'ThumbnailAtlas', 3, 50),
  (2, 'hero_w1', 1002, 2, 'W', 1, 'H', 'A', 0, 1, 0, 'A', 5, 100, 2000, 0, 0, 0, 0, 0, 0, 0, 0, 'M', 2, 'T3', 'HeroAtlas1', 320, 55, 22, 640, 110, 44, 'ThumbnailAtlas', 3, 50),
  (3, 'hero_t1', 1003, 3, 'T', 1, 'H', 'A', 0, 1, 0, 'A', 1, 100, 10, 5, 0, 0, 0, 0, 6, 5000, 0, 'F', 2, 'T3', 'HeroAtlas1', 340, 50, 24, 340, 50, 24, 'ThumbnailAtlas', 3, 50),
  (4, 'hero_l1', 1004, 4, 'L', 1, 'H', 'A', 0, 0, 0, 'A', 5, 100, 10, 3, 0, 0, 0, 0, 6, 500, 0, 'F', 2, 'T3', 'HeroAtlas1', 280, 65, 18, 560, 130, 36, 'ThumbnailAtlas', 3, 50),
  (5, 'hero_d1', 1005, 5, 'D', 1, 'H', 'A', 0, 0, 0, 'A', 5, 400, 10, 0, 0, 0, 0, 0, 0, 0, 0, 'M', 3, 'T3', 'HeroAtlas1', 290, 70, 16, 580, 140, 32, 'ThumbnailAtlas', 3, 50),
  (6, 'hero_f2', 1006, 6, 'F', 2, 'H', 'A', 0, 1, 2, 'A', 10, 200, 20, 0, 0, 0, 0, 0, 0, 0, 0, 'M', 2, 'T2', 'HeroAtlas1', 600, 120, 40, 1200, 240, 80, 'ThumbnailAtlas', 5, 100),
  (7, 'mon_t1', 1007, 7, 'T', 1, 'M', 'A', 0, 0, 0, 'A', 10, 50, 10, 0, 0, 0, 0, 0, 0, 0, 0, 'M', 2, 'T4', 'MonsterAtlas1', 40, 8, 5, 400, 80, 50, 'ThumbnailAtlas', 1, 20),
  (8, 'mon_w1', 1008, 8, 'W', 1, 'M', 'A', 0, 0, 0, 'A', 10, 50, 10, 0, 0, 0, 0, 0, 0, 0, 0, 'M', 2, 'T3', 'MonsterAtlas1', 60, 10, 5, 600, 100, 50, 'ThumbnailAtlas', 1, 20),
  (9, 'mon_f1', 1009, 9, 'F', 1, 'M', 'A', 0, 0, 0, 'A', 10, 50, 10, 0, 0, 0, 0, 0, 0, 0, 0, 'M', 3, 'T2', 'MonsterAtlas1', 90, 12, 5, 900, 120, 50, 'ThumbnailAtlas', 1, 20),
  (10, 'mon_d1', 1010, 10, 'D', 3, 'M', 'A', 0, 0, 0, 'A', 10, 50, 10, 0, 0, 0, 0, 0, 0, 0, 0, 'F', 1, 'T1', 'MonsterAtlas1', 600, 150, 5, 6000, 1500, 50, 'ThumbnailAtlas', 1, 20);
CREATE TABLE TBSH_EXP_HERO (LV_UP_TYPE_NO TEXT, HRO_LV_NO INTEGER, NEED_EXP INTEGER, MAX_EXP INTEGER);
INSERT INTO TBSH_EXP_HERO VALUES ('A', 1, 0, 100), ('A', 2, 100, 200), ('A', 3, 200, 300), ('A', 4, 300, 400), ('A', 5, 400, 500),
  ('A', 6, 500, 600), ('A', 7, 600, 700), ('A', 8, 700, 800), ('A', 9, 800, 900), ('A', 10, 900, 1000);
CREATE TABLE TBSH_EXP (EXP_SQ INTEGER PRIMARY KEY, NEED_EXP INTEGER, MAX_EXP INTEGER, MAX_MANA INTEGER, MAX_FND_DECK INTEGER);
INSERT INTO TBSH_EXP VALUES (1, 0, 100, 10, 20), (2, 101, 300, 11, 21), (3, 301, 600, 12, 22), (4, 601, 1000, 13, 23), (5, 1001, 1500, 14, 24);
CREATE TABLE TBSH_CHARACTER (CHAR_SQ INTEGER PRIMARY KEY, CHAR_NM_SQ INTEGER, CHAR_ATTR_NM TEXT, ATLAS_NM TEXT);
INSERT INTO TBSH_CHARACTER VALUES (1, 3001, 'F', 'MainChar_mini'), (2, 3002, 'W', 'MainChar_kai'), (3, 3003, 'T', 'MainChar_aria');
CREATE TABLE TBSH_MISSION (MIS_SQ INTEGER PRIMARY KEY, MIS_NO INTEGER, MIS_NM_SQ INTEGER, MIS_TYPE TEXT, QST_CNT INTEGER,
  OPEN_YN TEXT, REWRD_CRYSTAL INTEGER, REWRD_GOLD INTEGER, MIS_THUM TEXT);
INSERT INTO TBSH_MISSION VALUES (1, 1, 2001, 'N', 2, 'Y', 1, 100, 'mission_1'), (2, 2, 2002, 'N', 2, 'Y', 1, 200, 'mission_2'),
  (3, 3, 2003, 'N', 2, 'Y', 1, 300, 'mission_3'), (4, 4, 2004, 'S', 1, 'Y', 1, 300, 'mission_4');
CREATE TABLE TBSH_QUEST (QST_SQ INTEGER PRIMARY KEY, MIS_SQ INTEGER, QST_NO INTEGER, QST_NM_SQ INTEGER, QST_ATTR TEXT,
  QST_RULE_OP TEXT, ENTER_MANA INTEGER, QST_RANK INTEGER, STG_CNT INTEGER, REWRD_CRYSTAL INTEGER, REWRD_GOLD INTEGER,
  REWRD_EXP INTEGER, HS_REWRD_POINT INTEGER, QST_OPEN_YN TEXT);
INSERT INTO TBSH_QUEST VALUES (1, 1, 1, 2001, 'F', 'ARQ00', 1, 1, 3, 0, 50, 20, 5, 'Y'), (2, 1, 2, 2001, 'F', 'ARQ00', 2, 2, 3, 0, 60, 25, 5, 'Y'),
  (3, 2, 1, 2002, 'W', 'ARQ00', 2, 3, 3, 0, 70, 30, 5, 'Y'), (4, 2, 2, 2002, 'W', 'ARQ00', 2, 4, 3, 0, 80, 35, 5, 'Y'),
  (5, 3, 1, 2003, 'T', 'ARQ00', 3, 5, 3, 0, 90, 40, 5, 'Y'), (6, 3, 2, 2003, 'T', 'ARQ00', 3, 6, 3, 0, 100, 45, 5, 'Y'),
  (7, 4, 1, 2004, 'M', 'ARQ00', 9, 1, 3, 1, 100, 30, 5, 'Y');
CREATE TABLE TBSH_SKILL (SKL_SQ INTEGER PRIMARY KEY, SKL_NM_SQ INTEGER, SKL_CTGR TEXT, SKL_MAX_LV INTEGER, LV_UP_REWRD TEXT,
  SKL_TURN INTEGER, SKL_TYPE TEXT, SKL_CAL_OP INTEGER, SKL_EFCT_VAL INTEGER, SKL_DOT_TURN INTEGER, SKL_CMT_SQ INTEGER);
INSERT INTO TBSH_SKILL VALUES (1, 1101, 'AS', 5, 'N', 3, 'AT01', 0, 200, 0, 1101), (2, 1102, 'LS', 1, 'N', 0, 'LS01', 0, 150, 0, 1102);
CREATE TABLE TBSH_CHARGE (CHG_ID TEXT, CHG_NM_SQ INTEGER, CHG_PRICE TEXT, CRYSTAL_CNT INTEGER, MARKET_ID TEXT, CHG_IMG TEXT);
INSERT INTO TBSH_CHARGE VALUES ('crystal_11', 2201, '1', 11, 'BAIDU', 'shop_goods01'), ('crystal_60', 2202, '5', 60, 'BAIDU', 'shop_goods02');
CREATE TABLE TBSH_GOODS (GD_SQ INTEGER PRIMARY KEY, GD_CD TEXT, GD_NM_SQ INTEGER, GD_CRYSTAL INTEGER, GD_VALUE INTEGER, GD_POINT INTEGER);
INSERT INTO TBSH_GOODS VALUES (1, 'G_HON', 0, 0, 1, 100), (2, 'G_CRT', 0, 5, 1, 0), (3, 'M_REC', 0, 1, 0, 0), (4, 'IN_EX', 0, 1, 5, 0), (5, 'CONTI', 0, 3, 0, 0);
