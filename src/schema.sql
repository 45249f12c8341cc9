CREATE TABLE IF NOT EXISTS SecUserRole (SecUserId INTEGER NOT NULL, SecRoleId INTEGER NOT NULL, PRIMARY KEY (SecUserId, SecRoleId));
CREATE TABLE IF NOT EXISTS SecFunctionalityRole (SecFunctionalityKey TEXT NOT NULL, SecRoleId INTEGER NOT NULL, PRIMARY KEY (SecFunctionalityKey, SecRoleId));
CREATE TABLE IF NOT EXISTS UserCustomizations (SecUserId INTEGER NOT NULL, UserCustomKey TEXT NOT NULL, UserCustomValue TEXT NOT NULL, PRIMARY KEY (SecUserId, UserCustomKey));
