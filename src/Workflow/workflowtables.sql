-- Tables and columns of the config database that Workflow/Definition/deffunction.cs writes when a
-- definition is published (def_add*, activity_*, def_cleardefinition) and that def_saveversion
-- copies into the wf_defver_* tables, and that no other part of the library creates. Each new
-- table holds a wf_defver_* table's columns without def_versionid; the application parameters
-- keep their index in param_index, as wf_application_parameter does.

create table wf_definition_condition (
    transition_id varchar(100) not null,
    condition_expression nvarchar(max) null,
    condition_operator varchar(20) null, -- "" for the first condition, then AND or OR
    condition_index int not null
);

create table wf_definition_mail (
    process_id varchar(100) not null,
    mail_id varchar(100) not null,
    mail_subject nvarchar(max) null,
    mail_body nvarchar(max) null
);

create table wf_definition_mailto (
    mail_id varchar(100) not null,
    participant_id varchar(100) not null
);

create table wf_definition_mailcc (
    mail_id varchar(100) not null,
    participant_id varchar(100) not null
);

create table wf_definition_exception (
    process_id varchar(100) not null,
    activity_id varchar(100) null,
    exception_id varchar(100) not null,
    exception_name nvarchar(255) null,
    exception_desc nvarchar(max) null
);

create table wf_definition_escalate_performer (
    exception_id varchar(100) not null,
    participant_id varchar(100) not null
);

create table wf_definition_exceptionmail (
    exception_id varchar(100) not null,
    mail_id varchar(100) not null
);

create table wf_definition_application (
    process_id varchar(100) not null,
    application_id varchar(100) not null,
    application_name nvarchar(255) null,
    application_description nvarchar(max) null,
    application_uri nvarchar(max) null,
    application_namespace nvarchar(max) null,
    webservice_id varchar(100) null
);

create table wf_definition_appl_parameter (
    application_id varchar(100) not null,
    parameter_id nvarchar(255) not null,
    parameter_mode int not null,
    parameter_datatype int not null,
    param_index int not null,
    ismultiple int not null
);

create table wf_def_activity_dbparameter (
    process_id varchar(100) not null,
    activity_id varchar(100) not null,
    parameter_id nvarchar(255) not null
);

create table wf_def_activity_parammap (
    process_id varchar(100) not null,
    activity_id varchar(100) not null,
    parameter_id nvarchar(255) not null,
    formal_parameter_id nvarchar(255) not null,
    param_index int not null -- 1 for the first mapping of the activity
);

alter table wf_definition_transition add transition_index int null;
alter table wf_definition_attachment add attachment_id varchar(100) null;
alter table wf_definition_version add def_versionid varchar(100) null;
alter table wf_definition_performer add process_id varchar(100) null;
alter table wf_definition_workflows add link_parent int null;
alter table wf_definition_parameter add iscustom int null;
alter table wf_defver_exception add activity_id varchar(100) null;
