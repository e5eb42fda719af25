-- Column of the config database that Application/Screen/screen.cs reads (load, objects) and that
-- no other part of the library names for appl_screen_master; appl_screen_parameters and
-- appl_screenmenu_master refer to a screen by the same screen_id.
alter table appl_screen_master add screen_id varchar(100) null;
