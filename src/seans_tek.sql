-- Список баз (seans_tek.db3): ветвь совмещается, если ее kod здесь с tip < 5
CREATE TABLE seans_tek (
    kod TEXT NOT NULL DEFAULT '',
    tip INTEGER NOT NULL DEFAULT 0
);
