-- Tables of the config database that Forms/revision.cs, Forms/revisionlist.cs and Forms/formview.cs
-- read and write. publishform.cs joins form_revision to form_version on form_version_id and
-- revision_no, and copies form_view rows column by column (form_id, version_id, view_id, load_status).

create table form_revision (
    form_version_id varchar(50) not null,
    revision_no int not null,
    comments nvarchar(max) null,
    user_id varchar(50) null,
    primary key (form_version_id, revision_no)
);

create table form_view (
    form_id varchar(50) not null,
    version_id varchar(50) not null,
    view_id varchar(50) not null,
    load_status int not null
);
