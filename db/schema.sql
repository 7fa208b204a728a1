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
    departmentid int references tbldepartments,
    employeetype char(1) not null default 'T', -- T teaching, N non-teaching
    designation varchar(50) not null default ''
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

-- The classes' subjects, their faculty, periods and timetables, lab batches, electives and attendance:
-- shared by the timetable, adjustment, attendance, lesson-plan and marks pages.

create table tblsubjects (
    subjectid serial primary key,
    courseid int not null references tblcourses,
    branchid int not null references tblbranches,
    semesterid int not null references tblsemesters,
    subjectcode varchar(20) not null,
    subjectname varchar(100) not null,
    shortform varchar(20) not null,
    subjecttype char(1) not null default 'T', -- T theory, L lab; see the pages for the others
    sessionsperweek int not null default 0,
    electiveid int -- the subjects of one elective group share it; null for the rest
);

-- who teaches a subject to a section
create table tblfacultyassigning (
    subjectid int not null references tblsubjects,
    employeeid int not null references tblemployees,
    sectionid int not null,
    sessionsperweek int not null default 0,
    attendancepermission boolean not null default true,
    primary key (subjectid, employeeid, sectionid)
);

-- the periods of a day for a course's semester
create table tblperiods (
    courseid int not null references tblcourses,
    semesterid int not null references tblsemesters,
    period int not null,
    starttime varchar(10) not null,
    endtime varchar(10) not null,
    primary key (courseid, semesterid, period)
);

-- a class's timetable from a date on (w.e.f.); the one in force is the latest that has begun
create table tbltimetableselection (
    selectionid serial primary key,
    courseid int not null,
    branchid int not null,
    semesterid int not null,
    sectionid int not null,
    wef date not null default current_date
);

-- dayid 1 is Monday; batchid 0 is the whole class, else the lab batch
create table tbltimetable (
    selectionid int not null references tbltimetableselection on delete cascade,
    dayid int not null,
    period int not null,
    batchid int not null default 0,
    subjectid int references tblsubjects,
    employeeid int references tblemployees,
    primary key (selectionid, dayid, period, batchid)
);

create table tbllabbatches (
    courseid int not null,
    branchid int not null,
    semesterid int not null,
    sectionid int not null,
    noofbatches int not null,
    primary key (courseid, branchid, semesterid, sectionid)
);

create table tblbatchstudents (
    studentid int primary key references tblstudents,
    batchid int not null
);

create table tblstudentelectives (
    studentid int not null references tblstudents,
    subjectid int not null references tblsubjects,
    primary key (studentid, subjectid)
);

-- a period held for a class on a date (batchid 0 = the whole class, else the lab batch)
create table tblattendance (
    doattendance date not null,
    courseid int not null,
    branchid int not null,
    semesterid int not null,
    sectionid int not null,
    periodno int not null,
    batchid int not null default 0,
    subjectid int references tblsubjects,
    noofperiods int not null default 1,
    postedby int,
    primary key (doattendance, courseid, branchid, semesterid, sectionid, periodno, batchid)
);

-- the students absent in a period held
create table tblabsentees (
    doattendance date not null,
    periodno int not null,
    studentid int not null references tblstudents,
    subjectid int references tblsubjects,
    primary key (doattendance, periodno, studentid)
);

-- issue 7: StudentsAttendance, attendancerpt_subject, AbsentiesReport, DailyAttendanceReport, setsyllabuscoveragedate
alter table tblstudents add column if not exists mobilenumber varchar(15) not null default '';
alter table tblstudents add column if not exists fathermobilenumber varchar(15) not null default '';
alter table tblstudents add column if not exists mothermobilenumber varchar(15) not null default '';
alter table tblstudents add column if not exists ishosteller boolean not null default false;
alter table tblstudents add column if not exists latejoindate date;

-- the last date up to which syllabus coverage may be entered / attendance is verified, per semester and
-- branch of a course (branchid 0 = every branch)
create table tblsyllabuscoveragedate (
    courseid int not null,
    branchid int not null,
    semesterid int not null,
    enteron date not null
);

create table tblattendanceverifydate (
    courseid int not null,
    branchid int not null,
    semesterid int not null,
    verifyupto date not null
);

-- the system options that pages read through AjaxGeneral.Get_Option_From_Value; option 1 is today's date
create view sel_option_cap as
    select 1 as optionid, 'System Date'::varchar as optionname, to_char(now() at time zone 'Asia/Kolkata', 'DD/MM/YYYY') as optionvalue;
