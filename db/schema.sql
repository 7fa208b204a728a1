-- PostgreSQL schema of the academic pages: only the tables and columns that the data-access
-- classes (src/DAL) use. Loaded once into a new database by scripts/start.sh and scripts/test.sh.

create table tbldepartments (
    departmentid serial primary key,
    departmentname varchar(100) not null
);

create table tblcourses (
    courseid serial primary key,
    coursename varchar(100) not null
);

create table tblbranches (
    branchid serial primary key,
    courseid int not null references tblcourses,
    branch varchar(100) not null,
    departmentid int references tbldepartments
);

create table tblsemesters (
    semesterid serial primary key,
    courseid int not null references tblcourses,
    semestername varchar(50) not null
);

-- the sections (1..noofsections) of each class, and the batch (year of joining) that the class is
create table tblclasssections (
    courseid int not null references tblcourses,
    branchid int not null references tblbranches,
    semesterid int not null references tblsemesters,
    batch int not null default 0,
    noofsections int not null default 1,
    primary key (courseid, branchid, semesterid)
);

create table tblemployees (
    employeeid serial primary key,
    employeecode varchar(20) not null unique,
    employeename varchar(100) not null,
    departmentid int references tbldepartments
);

create table tblstudents (
    studentid serial primary key,
    rollno varchar(20) not null unique,
    studentname varchar(100) not null,
    courseid int not null references tblcourses,
    branchid int not null references tblbranches,
    semesterid int not null references tblsemesters,
    sectionid int not null default 1
);

-- who may log in: staff (userid = employeeid) and students (userid = studentid, usercode = roll number);
-- password holds the hex SHA-256 of the password
create table tblusers (
    usercode varchar(20) primary key,
    password char(64) not null,
    userid int not null,
    levelid int not null,
    departmentid int not null default 0
);

create table tblcirculars (
    serialno serial primary key,
    cdate date not null default current_date,
    cfrom varchar(100) not null,
    circular_subject varchar(200) not null,
    body text not null,
    fileextension varchar(10) not null default ''
);

create table tblcircularemployees (
    serialno int not null references tblcirculars,
    employeeid int not null references tblemployees,
    readstatus boolean not null default false,
    primary key (serialno, employeeid)
);

create table tblprojects (
    projectid serial primary key,
    projectname varchar(200) not null,
    courseid int not null,
    branchid int not null,
    semesterid int not null,
    sectionid int not null,
    guideid int not null references tblemployees,
    projecttype char(1) not null
);

create table tblprojectstudents (
    projectid int not null references tblprojects,
    studentid int primary key references tblstudents
);
