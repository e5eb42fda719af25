-- Tables of Fendetec.Messaging.email (email.cs): outgoing mails recorded for the mail service.
create table msg_email_queue (
    mail_id varchar(100) not null primary key,
    mail_to nvarchar(max), mail_subject nvarchar(max), mail_body nvarchar(max), mail_from nvarchar(255),
    mail_cc nvarchar(max), mail_bcc nvarchar(max), mail_xml nvarchar(max),
    added_date datetime, tenant_id varchar(100)
);
create table msg_email_queueattach (
    mail_id varchar(100) not null, attach_id varchar(100) not null primary key,
    module_id varchar(20), object_id varchar(100), object_type varchar(20)
);
