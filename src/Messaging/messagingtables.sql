-- Columns of the event queue that Messaging/eventms.cs reads and writes and that no other part of
-- the library names: msg_event_master (data database) and msg_event_history (log database).
-- eventms and eventmscheck read them at positions 12 and 13 with Convert.ToInt32, so they are
-- never null. msg_event_error has the other columns of these tables.

-- event_status: the event's status (eventstatus); check_xml: 1 when eventmscheck checks the
-- event xml against the subscriptions (eventms.addevent writes 0).
alter table msg_event_master add event_status int not null default 0;
alter table msg_event_master add check_xml int not null default 0;
alter table msg_event_history add event_status int not null default 0;
alter table msg_event_history add check_xml int not null default 0;
