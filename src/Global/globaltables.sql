-- Column of the data database that Global/subscribe.cs writes (adduser) and selects, and that no
-- other part of the library names for portal_msg_subscribeuser.
alter table portal_msg_subscribeuser add created_date datetime null;
