-- Dossier de paie d'exemple (source d'une migration), pour le remplaçant de SQL Server Compact :
-- un fichier .sdf y est un fichier SQLite. Mêmes tables que la bibliothèque de paie de stubs/Bizlog.
--   sqlite3 /tmp/DOSSIER_DS.sdf < stubs/dossier_exemple.sql
create table [Salarie] ([InstanceId] int not null primary key, [Matricule] nvarchar(20) not null, [Nom] nvarchar(100), [DateEntree] datetime, [Identifiant] uniqueidentifier, [Photo] varbinary(200));
create table [Bulletin] ([InstanceId] int not null primary key, [SalarieId] int not null, [Periode] datetime not null, [Statut] tinyint, [NbHeures] smallint, [Brut] decimal(18,2), [Net] decimal(18,2), [Cumul] bigint);
create table [UbiParametre] ([Cle] nvarchar(50) not null primary key, [Valeur] nvarchar(200));

insert into [Salarie] values (1, 'S001', 'Élodie Bérard', '2015-03-02 00:00:00', '6f9619ff-8b86-d011-b42d-00c04fc964ff', X'89504E47');
insert into [Salarie] values (2, 'S002', 'François Lefèvre', '2019-09-16 08:30:00', NULL, NULL);
insert into [Salarie] values (3, 'S003', NULL, NULL, 'a0eebc99-9c0b-4ef8-bb6d-6bb9bd380a11', X'00FF10');

insert into [Bulletin] values (10, 1, '2024-01-31 00:00:00', 1, 151, 2850.5, 2223.39, 2850);
insert into [Bulletin] values (11, 1, '2024-02-29 00:00:00', 2, 140, 2900, 2262.01, 5750);
insert into [Bulletin] values (12, 2, '2024-01-31 00:00:00', NULL, NULL, 1766.92, NULL, 9000000000);
insert into [Bulletin] values (13, 3, '2024-01-31 00:00:00', 0, 35, NULL, 512.75, NULL);

insert into [UbiParametre] values ('Société', 'Boulangerie Hélène & Fils');
insert into [UbiParametre] values ('Période', '2024-02');
insert into [UbiParametre] values ('Commentaire', NULL);
