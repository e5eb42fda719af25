-- Tables of the data database that Portal/rolebuffer.cs, Portal/hierarchy.cs and
-- Portal/excelimport.cs read and write, and that no other part of the library creates.
-- portal_roles (the hierarchy nodes) already exists; a hierarchy owns the rows with its hierarchy_id.

create table portal_role_hierarchy (
    hierarchy_id varchar(50) not null,
    hierarchy_name nvarchar(100) not null,
    hierarchy_descr nvarchar(500) null,
    hierarchy_creator varchar(50) null,
    tenant_id varchar(50) not null,
    primary key (hierarchy_id, tenant_id)
);

create table portal_rolebuffer (
    buffer_id varchar(50) not null primary key,
    session_id varchar(100) not null,
    user_kid varchar(50) not null,
    node_id varchar(50) not null,
    buffer_action int not null, -- 1 copy, 2 cut (portalcontants.ROLE_ACTION_*)
    tenant_id varchar(50) not null
);

create table portal_excelimport (
    import_id varchar(50) not null primary key,
    master_id varchar(50) null,
    file_id varchar(50) null,
    fileversion_id varchar(50) null,
    template_id varchar(50) null,
    workitem_id varchar(50) null,
    import_status int not null,
    package_id varchar(50) null,
    setting_xml nvarchar(max) null,
    created_by varchar(50) null,
    created_date datetime not null,
    tenant_id varchar(50) not null
);

-- portal_role_master (data database): 1 when nodes of the role take no child nodes; role.leafnode
-- reads it for Portal/node.cs, role.export and role.import carry it.
alter table portal_role_master add leafnode int not null default 0;
