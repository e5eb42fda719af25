-- Columns of the data database that DMS/SqlStorage (sqlbox.cs, sqlfolder.cs, sqlfile.cs) and
-- DMS/annotation.cs read and write, and that no other part of the library names for these tables.

-- 1 while the folder takes its rights, approvers or distribution list from its parent
-- (sqlfolder.inheritrights and the like; a new root folder inherits rights only).
alter table kb_folder add inherit_sec int not null default 1;
alter table kb_folder add inherit_approver int not null default 1;
alter table kb_folder add inherit_distribution int not null default 1;

-- The status text an approval sets on a file (sqlfile.updatecustomstatus).
alter table kb_file add custom_status nvarchar(255) null;

-- The annotation's id, which kb_annotation_shapes.annotationid names (annotation.selectedcolumns).
alter table kb_annotation add annotationid varchar(100) null;
