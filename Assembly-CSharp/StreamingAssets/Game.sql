-- Schema and seed rows of Game.db, run by DBManager when the database does not exist yet.
create table Config(Key text primary key, Value text);
create table Stage(Level integer primary key, Lock integer, Rate real, BestRecord real, Perfect integer, Cool integer, Nice integer, Good integer, Bad integer);

insert into Stage values(1, 0, 0, 0, 0, -10, -20, -30, -1000);
insert into Stage values(2, 1, 0, 0, 0, -10, -20, -30, -1000);
insert into Stage values(3, 1, 0, 0, 0, -10, -20, -30, -1000);

insert into Config values('WeiboAppKey', 'weibo-app-key');
insert into Config values('WeiboAppSecret', 'weibo-app-secret');
insert into Config values('WeiboRedirectUrl', 'http://127.0.0.1:8088/weibo/callback');
insert into Config values('WeiboUrlRoot', 'http://127.0.0.1:8088/weibo/');
insert into Config values('WeiboToken', '');
insert into Config values('WeiboExpires', '');
insert into Config values('WeiboUID', '');
insert into Config values('TXAppKey', 'tx-app-key');
insert into Config values('TXAppSecret', 'tx-app-secret');
insert into Config values('TXRedirectUrl', 'http://127.0.0.1:8088/tx/callback');
insert into Config values('TXUrlRoot', 'http://127.0.0.1:8088/tx/');
insert into Config values('TXToken', '');
insert into Config values('TXExpires', '');
insert into Config values('TXUID', '');
